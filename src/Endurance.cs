/*
 * Regenerates endurance each tick at regenRate times refreshTime, cut by forward movement. It also
 * halves the MoveAbility speed multiplier when the value goes low and doubles it back when the
 * value returns to normal.
 */
using UnityEngine;

public class Endurance : StatAbility
{
	public float regenRate = 10f;
	
	private MoveAbility moveAbility;
	private AttackAbility attackAbility;
	
	public override void AbilityStart()
	{
		moveAbility = GetAbility<MoveAbility>();
		attackAbility = GetAbility<AttackAbility>();
		
		base.AbilityStart();
	}
	
	public override void Act()
	{
		base.Act();
		
		float regen = regenRate;
		
		float speed = Mathf.Abs(moveAbility.moveDirection.z);
		if (speed > 0f)
		{
			// For example, with regenRate 10, a forward input of 0.3 gives 5 per second, 0.8 gives
			// 0, and no input gives the full 10.
			if (speed > 0.5f)
			{
				regen = 0f;
			}
			else
			{
				regen /= 2;
			}
		}
		
		Value += regen * refreshTime;
	}
	
	public void Change(float change)
	{
		Value += change;
	}
	
	protected override void OnLowValue()
	{
		base.OnLowValue();

		moveAbility.speedMultiplyer *= .5f;
	}
	
	protected override void OnNormalValue()
	{
		base.OnNormalValue();
		
		if (moveAbility != null)
			moveAbility.speedMultiplyer *= 2f;
	}
}

/*
 * Drains sleepiness each tick by decreaseSpeed times refreshTime and forces sleep once Value
 * reaches 5 or below; Regen adds back.
 */
using UnityEngine;

public class Sleepinness : StatAbility
{
	public float decreaseSpeed = .3f;

	private SleepAbility sleepAbility;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		sleepAbility = GetAbility<SleepAbility>();
	}
	
	public override void Act()
	{
		base.Act();
		
		Value -= decreaseSpeed * refreshTime;
		
		if (Value <= 5f)
		{
			sleepAbility.ForcedSleep();
		}
	}
	
	public void Regen(float regen)
	{
		Value += regen;
	}
}

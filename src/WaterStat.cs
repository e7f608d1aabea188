/*
 * Drains each tick by lowingSpeed times refreshTime, and while Value is exactly zero it damages
 * Health by damageSpeed times refreshTime as non-attack damage.
 */
using UnityEngine;

public class WaterStat : StatAbility
{
	public float lowingSpeed = .5f;
	
	public float damageSpeed = .3f;
	
	private Health health;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		health = GetAbility<Health>();
	}
	
	public override void Act()
	{
		base.Act();
		
		Value -= lowingSpeed * refreshTime;
		
		if (Value == 0)
		{
			health.ApplyDamage(damageSpeed * refreshTime, false);
		}
	}
}

/*
 * Heals Health by regenSpeed times refreshTime each tick while Satiety stays above 0.1.
 */
using UnityEngine;

public class RegenerationAbility : PassiveAbility
{
	public float regenSpeed = .5f;
	public float[] perLevelRegenerationSpeed;
	
	private Health health;
	private Satiety satiety;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		health = GetAbility<Health>();
		satiety = GetAbility<Satiety>();
	}

	public override void Act()
	{
		base.Act();
		
		if (satiety.Value > 0.1f)
			health.Value += regenSpeed * refreshTime;
	}
	
	public override void UpdateLevel()
	{
		base.UpdateLevel();
		
		// level indexes perLevelRegenerationSpeed directly, so the array needs an entry for every
		// level reached, level 0 included.
		regenSpeed = perLevelRegenerationSpeed[level];
	}
}

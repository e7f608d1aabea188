using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps this animal's allies and recruits living animals in reach that can become allies.
/// </summary>
public class GetAllysAbility : Ability
{
	public List<AllyAbility> allies = new List<AllyAbility>();
	public int alliesCount;
	public PlayerTriggerCollider triggerCollider;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		alliesCount = PlayerPrefs.GetInt("alliesCount");
		if (triggerCollider != null)
			triggerCollider.itemCheckers.Add(this);
	}
	
	public override bool CheckItem(GameObject item)
	{
		Animal other = item.GetComponent<Animal>();
		if (other == null)
			return false;
		
		AllyAbility ally = other.GetAbility<AllyAbility>();
		Health health = other.GetAbility<Health>();
		// The own growing children become allies when they grow up, not before.
		ParentAbility parentAbility = GetAbility<ParentAbility>();
		if (ally == null || ally.isAlly || health == null || health.Value <= 0f ||
			(parentAbility != null && parentAbility.childs.Contains(other.GetAbility<ChildAbility>())))
			return false;
		
		ally.SetAlly(animal);
		allies.Add(ally);
		return true;
	}
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Available while a living enemy is in the trigger; each hit damages every one of them.
/// </summary>
public class AttackAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	
	public float damage = 10f;
	
	public Image enemyHealthBar;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		triggerCollider.itemCheckers.Add(this);
	}
	
	protected override void Update()
	{
		base.Update();
		
		LivingEnemies();
	}

	public override void Act()
	{
		base.Act();
		
		animal.animator.SetTrigger("attack");
		
		foreach (Health health in LivingEnemies())
		{
			health.ApplyDamage(damage, true);
			
			if (playerAbility)
				ShowEnemyHealth(health.Value / health.maxValue);
		}
	}
	
	public void ShowEnemyHealth(float fraction)
	{
		enemyHealthBar.gameObject.SetActive(true);
		enemyHealthBar.fillAmount = fraction;
	}

	public override bool CheckItem(GameObject item)
	{
		Health health = EnemyHealth(item);
		if (health != null && health.Value > 0f)
		{
			AddActivator(item);
			return true;
		}
		
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		RemoveActivator(item);
	}
	
	/// <summary>
	/// Drops the activators that were destroyed, died or stopped being enemies, and returns the
	/// health of the rest.
	/// </summary>
	private List<Health> LivingEnemies()
	{
		var enemies = new List<Health>();
		foreach (object activator in new List<object>(activators))
		{
			GameObject item = activator as GameObject;
			Health health = item != null ? EnemyHealth(item) : null;
			if (health != null && health.Value > 0f)
				enemies.Add(health);
			else
				RemoveActivator(activator);
		}
		
		return enemies;
	}
	
	private Health EnemyHealth(GameObject item)
	{
		Animal other = item.GetComponent<Animal>();
		if (other != null && other.side != animal.side)
			return other.GetAbility<Health>();
		
		return null;
	}
}

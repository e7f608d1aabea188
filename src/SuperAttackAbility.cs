/*
 * A special area attack, available while AttackAbility is active. Act spends enduranceCost
 * endurance, starts a 10-second cooldown and damages every opposing animal in the trigger. For the
 * player it pays money, advances missions on kills and shows the target's remaining health.
 */
using UnityEngine;
using LANRIDOR;

public class SuperAttackAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	
	public float enduranceCost = 25f;
	
	private AttackAbility attackAbility;
	private Endurance endurance;

	public override void AbilityStart()
	{
		base.AbilityStart();
		
		attackAbility = GetAbility<AttackAbility>();
		endurance = GetAbility<Endurance>();
	}
	
	protected override void Update()
	{
		base.Update();
		
		// Self-activation mirrors the active state of AttackAbility every frame.
		if (attackAbility.active)
		{
			AddActivator(this);
		}
		else
		{
			RemoveActivator(this);
		}
	}

	public override void Act()
	{
		base.Act();
		
		// Below the cost nothing happens, and the cooldown does not start either.
		if (endurance.Value >= enduranceCost)
		{
			endurance.Value -= enduranceCost;
			
			buttonCoolDown.SetTimer(10f);

			animal.animator.SetTrigger("specialAttack");
			
			foreach (var damaged in triggerCollider.collidedObjects)
			{
				if (damaged == null) continue;
				
				Animal damagedAnimal = damaged.GetComponent<Animal>();
				if (damagedAnimal != null && damagedAnimal.side != animal.side)
				{
					Health damagedAnimalHealth = damagedAnimal.GetAbility<Health>();
					if (damagedAnimalHealth != null)
					{
						// Damage grows by 10 per level, so level 0 deals 25 and level 2 deals 45.
						damagedAnimalHealth.ApplyDamage(25 + level * 10, true);
						
						if (playerAbility)
						{
							// if dead
							if (damagedAnimalHealth.Value <= 0f)
							{
								// Reward tiers: an animal without AgressiveAbility pays 25, a boss
								// 100, and any other aggressive animal 50.
								if (damagedAnimal.GetAbility<AgressiveAbility>() == null)
								{
									GameManager.Instance.AddMoney(25);

									Mission.Progress(TaskType.KillPeacefulAnimal, 1);
								}
								else
								{
									if (damagedAnimal.GetAbility<BossAbility>() != null)
									{
										GameManager.Instance.AddMoney(100);
										
										Mission.Progress(TaskType.KillPredator, 1);
										Mission.Progress(TaskType.KillBoss, 1);
									}
									else
									{
										GameManager.Instance.AddMoney(50);
										
										Mission.Progress(TaskType.KillPredator, 1);
									}
								}
							}
							
							// The value shown is a fraction of max health, such as 30 of 100
							// showing as 0.3.
							attackAbility.ShowEnemyHealth(damagedAnimalHealth.Value / damagedAnimalHealth.maxValue);
						}
					}
				}
			}
		}
	}
}

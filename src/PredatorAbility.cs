/*
 * Lets a predator eat dead opposing animals that enter its trigger. CheckItem hands an already
 * dead target straight to EatAbility and otherwise keeps its Health in itemsToCheck. Act polls
 * that list each tick: once a listed mouse- or neutral-tagged animal reaches zero, it is retagged
 * and handed to EatAbility and GrabAbility. UncheckItem drops the item from both.
 */
using UnityEngine;
using System.Collections.Generic;

public class PredatorAbility : PassiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	
    private EatAbility eatAbility;
	private GrabAbility grabAbility;
	
	private List<Health> itemsToCheck;
	
	public bool playerCanMoveAnimals;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		eatAbility = animal.GetAbility<EatAbility>();
		grabAbility = GetAbility<GrabAbility>();
		
		triggerCollider.itemCheckers.Add(this);
		
		itemsToCheck = new List<Health>();
	}

	public override void Act()
	{
		base.Act();
		
		foreach (Health health in itemsToCheck)
		{
			if (health != null)
			{
				if (health.Value == 0f && !health.isUneatable)
				{
					Animal animal = health.animal;
					// A mouse is retagged specialFood and a neutral animal food, so a retagged
					// animal no longer matches this check on later ticks.
					if (animal.CompareTag("mouse") || animal.CompareTag("neutral"))
					{
						CheckAnimalTag(ref animal);
						
						eatAbility.food = Food.Check(animal.gameObject);
						eatAbility.CheckItem(animal.gameObject);
						
						if (grabAbility != null)
						{
							grabAbility.CheckItem(animal.gameObject);
						}
					}
				}
			}
			else
			{
				// Only one destroyed entry is removed per tick and the loop stops at once, because
				// changing the list inside foreach would throw.
				itemsToCheck.Remove(health);
				break;
			}
		}
	}
	
	private void CheckAnimalTag(ref Animal otherAnimal)
	{
		if (otherAnimal.CompareTag("mouse"))
		{
			otherAnimal.tag = "specialFood";
		}
		else
		{
			otherAnimal.tag = "food";
		}
	}

	public override bool CheckItem(GameObject item)
	{
		Animal animal = item.GetComponentInChildren<Animal>(true);
		// Animals on the same side are ignored.
		if (animal != null && animal.side != this.animal.side)
		{
			Health health = animal.GetAbility<Health>();
			if (health != null)
			{
				if (health.Value == 0f && !health.isUneatable)
				{
					CheckAnimalTag(ref animal);
					
					eatAbility.food = Food.Check(item);
					eatAbility.CheckItem(item);
					
					return true;
				}
				else
				{
					// Living or uneatable targets are remembered so that Act can catch the moment
					// they die inside the trigger.
					itemsToCheck.Add(health);
				}
			}
		}
		
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		base.UncheckItem(item);

		// food is cleared only when this item was one of the activators of EatAbility.
		if (eatAbility.RemoveActivator(item))
			eatAbility.food = null;
		
		Animal animal = item.GetComponentInChildren<Animal>(true);
		if (animal != null && animal.side != this.animal.side)
		{
			Health health = animal.GetAbility<Health>();
			if (health != null)
			{
				itemsToCheck.Remove(health);
			}
		}
	}
}

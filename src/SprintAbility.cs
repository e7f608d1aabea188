/*
 * Toggles a speed boost on every MoveAbility of the animal while draining Endurance. Enable
 * multiplies each speedMultiplyer by the current level's factor, and Disable divides it back, so
 * the two must stay paired. Update greys out the player's button at endurance 5 or below.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SprintAbility : PassiveAbility
{
	public Button button;
	
	public float enduranceDecrease = 5f;
	public float[] perLevelSpeedMultipliers;

	List<MoveAbility> moveAbilities;
	
	private Endurance endurance;
	
	private float startTime;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		if (inMenu)
		{
			gameObject.SetActive(false);
			return;
		}
		
		moveAbilities = GetAbilities<MoveAbility>();
		endurance = GetAbility<Endurance>();
		
		// The ability starts blocked by its own deactivator, which only Enable removes.
		AddDeactivator(this);
	}

	private void Update()
	{
		if (playerAbility)
		{
			if (endurance.Value <= 5)
			{
				button.interactable = false;
				
				Disable();
			}
			else
			{
				button.interactable = true;
			}
		}
	}

	public void Enable()
	{
		if (!active && endurance.Value > 0f)
		{
			RemoveDeactivator(this);

			foreach (MoveAbility ability in moveAbilities)
			{
				// For example, factor 1.5 turns multiplier 1 into 1.5, and Disable restores 1 only
				// if level has not changed in between.
				ability.speedMultiplyer *= perLevelSpeedMultipliers[level];
			}
		}
	}
	
	public void Disable()
	{
		if (active)
		{
			AddDeactivator(this);

			foreach (MoveAbility ability in moveAbilities)
			{
				ability.speedMultiplyer /= perLevelSpeedMultipliers[level];
			}
		}
	}

	public override void Act()
	{
		base.Act();

		if (inMenu) return;
		
		if (active)
			endurance.Value -= enduranceDecrease * refreshTime;
		
		// Running dry ends the sprint even for non-player animals, which have no Update check.
		if (endurance.Value <= 0f)
		{
			Disable();
		}
	}
}

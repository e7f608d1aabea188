/*
 * Puts the animal to sleep, either from its button inside a Home trigger or when forced by
 * Sleepinness. SleepCoroutine deactivates every other active ability, freezes the body, fades to
 * black and pauses time. It then restores sleepiness, full health, the constraints and the
 * abilities. Entering a Home adds an activator, and ForcedSleep adds itself as one until the
 * coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SleepAbility : ActiveAbility
{
	public Sprite sleepSprite;
	public PlayerTriggerCollider triggerCollider;
	
	public float sleepTime = 5f;
	public float forcedSleepRegen = 30f;
	
	private Sleepinness sleepiness;
	private Health health;
	
	private GameObject home;
	
	private List<Ability> disabledAbilities;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		health = GetAbility<Health>();
		sleepiness = GetAbility<Sleepinness>();
		
		triggerCollider.itemCheckers.Add(this);
		gameObject.SetActive(false);
	}

	public override void Act()
	{
		base.Act();
		
		// Voluntary sleep passes 10000 as the sleepiness regen, against forcedSleepRegen for
		// forced sleep.
		StartCoroutine(SleepCoroutine(10000));
	}

	public override bool CheckItem(GameObject item)
	{
		if (item.CompareTag("Home"))
		{
			home = item;
			
			AddActivator(home);
			return true;
		}
			
		return false;
	}
	
	public override void UncheckItem(GameObject item)
	{
		if (item.CompareTag("Home"))
		{
			RemoveActivator(home);
		}
	}
	
	public void ForcedSleep()
	{
		AddActivator(this);
		StartCoroutine(SleepCoroutine(forcedSleepRegen));
	}
	
	private IEnumerator SleepCoroutine(float sleepinnessRegen)
	{
		button.gameObject.SetActive(false);
		
		// The constraints are saved so that the body gets its own constraints back after the
		// freeze.
		RigidbodyConstraints savedConstraints = animal.rb.constraints;
		
		disabledAbilities = new List<Ability>();
		foreach (Ability ability in animal.abilities)
		{
			if (ability != this)
			{
				if (ability.gameObject.activeSelf)
				{
					disabledAbilities.Add(ability);
					ability.AddDeactivator(this);
				}
			}
		}
		
		animal.rb.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		
		UIController.Instance.FadeTo(Color.black, 1f);
		yield return new WaitForSeconds(1.5f);
		
		// timeScale 0 stops scaled time, so the wait is measured in real time; it lasts 6 seconds
		// whatever sleepTime the progress bar is given.
		Time.timeScale = 0f;
		UIController.Instance.ShowProgressBar(sleepSprite, 0f, 1f, sleepTime, true);
		
		float time = Time.realtimeSinceStartup;
		while (time + 6f > Time.realtimeSinceStartup)
		{
			yield return 0;
		}
		
		Time.timeScale = 1f;
		UIController.Instance.FadeTo(new Color(0, 0, 0, 0), 1f);
		
		sleepiness.Regen(sleepinnessRegen);
		
		health.Value = health.maxValue;
		
		animal.rb.constraints = savedConstraints;
		
		foreach (Ability ability in disabledAbilities)
			ability.RemoveDeactivator(this);
		
		// This matches the AddActivator(this) in ForcedSleep; after voluntary sleep the Home
		// activator stays.
		RemoveActivator(this);
	}
}

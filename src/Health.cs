/*
 * Tracks an animal's hit points and handles damage, death and resurrection. ApplyDamage lowers
 * Value; for the player it also flashes the damage overlay and may kill a random ally, then calls
 * Die once Value reaches zero or below. Die adds this Health as a deactivator on every ability of
 * the animal and freezes its body, and Resurrect undoes both and refills Value.
 */
using LANRIDOR;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Health : StatAbility
{
	public AudioClip attackedSound;
	public AudioClip deathSound;
	
	public event Action<Health> Damaged;
	
	public float lastDamage;

	private Coroutine damageFadeCoroutine;

	private GetAllysAbility getAllysAbility;
	
	public bool isUneatable;
	
	public override void AbilityStart()
	{
		base.AbilityStart();

		getAllysAbility = GetAbility<GetAllysAbility>();
	}

	public void Resurrect()
	{
		animal.animator.SetBool("dead", false);
		animal.animator.SetTrigger("die");
		
		foreach (var ability in animal.abilities)
		{
			ability.RemoveDeactivator(this);
		}
		
		Rigidbody body = animal.GetComponent<Rigidbody>();
		body.constraints = RigidbodyConstraints.FreezeRotation;
		
		UIController.Instance.damageFader.color = new Color(1f, 1f, 1f, 0f);
		
		Value = maxValue;
	}

	public bool ApplyDamage(float damage, bool isAttack, bool playSound = true)
	{
		// A zero Value means the animal is already dead, so later hits neither lower it nor run
		// Die again, and the method reports false.
		if (Value == 0)
			return false;

		Value -= damage;
		
		if (playerAbility)
		{
			if (getAllysAbility != null)
			{
				// When an attack hits the player and the player has allies, there is a 10% chance
				// that a random ally takes 9999 damage.
				if (isAttack && UnityEngine.Random.value < .1f)
				{
					AllyAbility randomAlly = getAllysAbility.allies.RandomItem();
					if (randomAlly != null)
					{
						randomAlly.GetAbility<Health>().ApplyDamage(9999, true);
					}
				}
			}
			
			lastDamage = Time.realtimeSinceStartup;
			// Restarting the coroutine makes each hit start the flash again from full opacity.
			if (damageFadeCoroutine != null)
				StopCoroutine(damageFadeCoroutine);
			
			damageFadeCoroutine = StartCoroutine(DamageFadeCoroutine());
		}

		// The method returns true only on the hit that causes death.
		if (Value <= 0f)
		{
			Die();
			return true;
		}
		else
		{
			if (playSound)
			{
				if (isAttack && animal.audioSource != null && attackedSound != null)
					animal.audioSource.PlayOneShot(attackedSound);
			}
			return false;
		}
	}

	public void Regen(float regen)
	{
		Value += regen;
	}

	private void Die()
	{
		if (animal.audioSource != null && deathSound != null)
			animal.audioSource.PlayOneShot(deathSound);
		
		animal.animator.SetBool("dead", true);
		animal.animator.SetTrigger("die");
		
		// Each ability gets this Health as a deactivator, and Resurrect removes the same one, so
		// the two loops must stay paired.
		foreach (var ability in animal.abilities)
		{
			ability.AddDeactivator(this);
		}
		
		Rigidbody body = animal.GetComponent<Rigidbody>();
		body.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
		
		if (playerAbility)
		{
			GameManager.Instance.Lose();
		}
		else
		{
			// A non-player corpse is destroyed after 120 seconds, and the child and ally counters
			// it belonged to are lowered and saved to PlayerPrefs.
			Destroy(animal.gameObject, 120f);

			AllyAbility allyAbility = GetAbility<AllyAbility>();
			if (allyAbility != null)
			{
				ChildAbility childAbility = GetAbility<ChildAbility>();
				if (childAbility != null)
				{
					childAbility.parent.childsCount--;
					PlayerPrefs.SetInt("childsCount", childAbility.parent.childsCount);
				}

				if (allyAbility.isAlly)
				{
					GetAllysAbility playerAllysAbility = Player.Instance.GetAbility<GetAllysAbility>();
					playerAllysAbility.allies.Remove(allyAbility);
					playerAllysAbility.alliesCount--;
					
					PlayerPrefs.SetInt("alliesCount", playerAllysAbility.alliesCount);
				}
			}
		}
	}

	IEnumerator DamageFadeCoroutine()
	{
		float fadeTime = Time.time + .3f;
		
		Color col = Color.white;
		col.a = 1;
		
		while (fadeTime > Time.time && col.a > 0)
		{
			// t runs from 0 to 1 over the 0.3 seconds since the start, so alpha fades from 1 to 0;
			// for example, 0.15 seconds in, alpha is 0.5.
			float t = (Time.time - (fadeTime - 0.3f)) / 0.3f;
			col.a = 1 - t;
			
			UIController.Instance.damageFader.color = col;
			
			yield return 0;
		}
		
		// Alpha is forced to zero after the loop so the overlay ends fully clear even if the last
		// frame left some opacity.
		col.a = 0;
		
		UIController.Instance.damageFader.color = col;
	}
}

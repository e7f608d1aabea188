using System.Collections;
using UnityEngine;

/// <summary>
/// Acts every refreshTime scaled seconds while active, or every frame when refreshTime is 0.
/// </summary>
public class PassiveAbility : Ability
{
	void OnEnable()
	{
		StartCoroutine(ActCoroutine());
	}
	
	private IEnumerator ActCoroutine()
	{
		while (true)
		{
			if (refreshTime > 0)
				yield return new WaitForSeconds(refreshTime);
			else
				yield return null;
			
			if (active)
				Act();
		}
	}
}

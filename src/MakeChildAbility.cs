/*
 * Active only while the player's trigger holds an object tagged Home. Act spawns particles and a
 * child from the childBot prefab, links the child back through its parent field, saves
 * childsCount, raises OnChildBorn and finally adds the child as a deactivator, which hides the
 * button until that child is removed.
 */
using System;
using UnityEngine;

/// <summary>
/// Makes a child at Home; each living child holds making back until ParentAbility.OnChildDies.
/// </summary>
public class MakeChildAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	public int childsCount;
	
	public event Action<ChildAbility> OnChildBorn;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		// Restores the saved total; it is only ever incremented here.
		childsCount = PlayerPrefs.GetInt("childsCount");
		triggerCollider.itemCheckers.Add(this);
	}
	
	public override void Act()
	{
		base.Act();
		
		Vector3 position = animal.transform.position;
		Destroy(Instantiate(GamePrefabs.Instance.makeChildParticles, position, Quaternion.identity), 5f);
		
		ChildAbility child = Instantiate(GamePrefabs.Instance.childBot, position, animal.transform.rotation).GetComponentInChildren<ChildAbility>(true);
		child.parent = this;
		
		childsCount++;
		PlayerPrefs.SetInt("childsCount", childsCount);
		
		OnChildBorn?.Invoke(child);
		AddDeactivator(child);
	}
	
	public override bool CheckItem(GameObject item)
	{
		if (item.CompareTag("Home"))
		{
			AddActivator(item);
			return true;
		}
		
		return false;
	}
	
	public override void UncheckItem(GameObject item)
	{
		if (item.CompareTag("Home"))
			RemoveActivator(item);
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's trigger: keeps what is inside it and hands each entering or leaving object to the
/// abilities that check items.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
	public List<Ability> itemCheckers = new List<Ability>();
	public List<GameObject> collidedObjects = new List<GameObject>();
	
	void OnTriggerEnter(Collider other)
	{
		collidedObjects.Add(other.gameObject);
		
		foreach (Ability checker in itemCheckers.ToArray())
			checker.CheckItem(other.gameObject);
	}
	
	void OnTriggerExit(Collider other)
	{
		collidedObjects.Remove(other.gameObject);
		
		foreach (Ability checker in itemCheckers.ToArray())
			checker.UncheckItem(other.gameObject);
	}
}

using UnityEngine;

/// <summary>
/// Carries a dead animal in reach, or one PredatorAbility offers: Act picks it up or drops it.
/// </summary>
public class GrabAbility : ActiveAbility
{
	public PlayerTriggerCollider triggerCollider;
	
	private GameObject offered;
	private GameObject held;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		triggerCollider.itemCheckers.Add(this);
	}
	
	public override bool CheckItem(GameObject item)
	{
		Animal other = item.GetComponent<Animal>();
		if (other != null && other.GetAbility<Health>().Value == 0f)
		{
			offered = item;
			AddActivator(item);
			return true;
		}
		
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		RemoveActivator(item);
	}

	public override void Act()
	{
		base.Act();
		
		if (held != null)
		{
			held.transform.SetParent(null);
			held = null;
		}
		else if (offered != null)
		{
			held = offered;
			held.transform.position = transform.position;
			held.transform.SetParent(transform);
		}
	}
}

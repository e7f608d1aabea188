/*
 * Adds activators to Ability: CanBeActive needs at least one activator and no deactivator, so a
 * trigger ability switches on when an item enters and off when the last one leaves. AbilityStart
 * wires the button to Act and hides it before the first CheckActive, and activation shows the
 * player's button again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts from its button; active while something activates it and nothing deactivates it.
/// </summary>
public class ActiveAbility : Ability
{
	public Button button;
	public btnCd buttonCoolDown;
	
	protected HashSet<object> activators = new HashSet<object>();
	
	public override void AbilityStart()
	{
		if (button != null)
		{
			button.onClick.AddListener(Act);
			button.gameObject.SetActive(false);
		}
		
		base.AbilityStart();
	}
	
	protected override bool CanBeActive
	{
		get { return activators.Count > 0 && base.CanBeActive; }
	}
	
	public void AddActivator(object activator)
	{
		activators.Add(activator);
		CheckActive();
	}
	
	/// <summary>
	/// Returns whether the activator was present, so EatAbility can tell an item it tracked from an
	/// unrelated exit.
	/// </summary>
	public bool RemoveActivator(object activator)
	{
		bool removed = activators.Remove(activator);
		CheckActive();
		return removed;
	}
	
	protected override void OnActivate()
	{
		base.OnActivate();
		
		gameObject.SetActive(true);
		ShowButton(true);
	}
	
	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		
		ShowButton(false);
	}
	
	private void ShowButton(bool show)
	{
		if (playerAbility && button != null)
			button.gameObject.SetActive(show);
	}
	
	protected virtual void Update() { }
}

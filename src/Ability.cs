using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of every ability of an animal: active while nothing deactivates it.
/// </summary>
public class Ability : MonoBehaviour
{
	public float refreshTime;
	public int level;
	
	[HideInInspector]
	public Animal animal;
	
	public bool inMenu;
	
	public bool active { get; private set; }
	
	public bool playerAbility
	{
		get { return animal is Player; }
	}
	
	private HashSet<object> deactivators = new HashSet<object>();
	
	void Awake()
	{
		animal = GetComponentInParent<Animal>();
		
		AbilityAwake();
	}
	
	void Start()
	{
		// As CounterUpdater decides: no GameManager in the scene means the menu.
		inMenu = FindObjectOfType<LANRIDOR.GameManager>() == null;
		
		AbilityStart();
	}
	
	public T GetAbility<T>() where T : class
	{
		return animal.GetAbility<T>();
	}
	
	public List<T> GetAbilities<T>() where T : class
	{
		return animal.abilities.OfType<T>().ToList();
	}
	
	public void AddDeactivator(object deactivator)
	{
		deactivators.Add(deactivator);
		CheckActive();
	}
	
	public void RemoveDeactivator(object deactivator)
	{
		deactivators.Remove(deactivator);
		CheckActive();
	}
	
	protected virtual bool CanBeActive
	{
		get { return deactivators.Count == 0; }
	}
	
	protected void CheckActive()
	{
		if (active == CanBeActive) return;
		
		active = !active;
		
		if (active)
			OnActivate();
		else
			OnDeactivate();
	}
	
	protected virtual void OnActivate() { }
	
	protected virtual void OnDeactivate() { }
	
	public virtual void AbilityAwake() { }
	
	/// <summary>
	/// Applies the level and the first active state, so a deactivator added before this keeps the
	/// ability from ever activating.
	/// </summary>
	public virtual void AbilityStart()
	{
		UpdateLevel();
		CheckActive();
	}
	
	public virtual void Act() { }
	
	public virtual void UpdateLevel() { }
	
	public virtual bool CheckItem(GameObject item)
	{
		return false;
	}
	
	public virtual void UncheckItem(GameObject item) { }
}

/*
 * Tracks a parent's newborn children and its grown children, and persists the grown children's
 * positions in PlayerPrefs. Births arrive through the OnChildBorn event of MakeChildAbility, and
 * on start each saved position spawns a child bot at growUpAge. StartGrowUp turns the current
 * children that have an AllyAbility into allies. Becoming an ally or being removed drops a grown
 * child from the saved list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParentAbility : Ability
{
	public Age growUpAge;
	
	public List<ChildAbility> childs;
	public List<GrownChild> grownChilds;
	
	private MakeChildAbility makeChildAbility;
	private GetAllysAbility getAllysAbility;
	
	public class GrownChild
	{
		public ChildAbility child;
		public Vector3 position;
		
		public GrownChild(ChildAbility _child, Vector3 _position)
		{
			child = _child;
			position = _position;
		}
	}
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		makeChildAbility = GetAbility<MakeChildAbility>();
		getAllysAbility = GetAbility<GetAllysAbility>();
		
		childs = new List<ChildAbility>();
		grownChilds = new List<GrownChild>();
		
		makeChildAbility.OnChildBorn += OnChildBorn;
		
		// Saved grown children come back where they were, waiting to be recruited.
		for (int i = 0; i < PlayerPrefs.GetInt("grownChildsCount"); i++)
			LoadGrownChild(PlayerPrefs.GetString("grownChild_" + i));
	}
	
	private void LoadGrownChild(string saved)
	{
		// The saved string has its parentheses trimmed, is split on commas, and each part is
		// parsed with the invariant culture, so it must match the Vector3 text that
		// SaveGrownChilds writes.
		float[] xyz = Array.ConvertAll(saved.Trim('(', ')').Split(','), s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		Vector3 position = new Vector3(xyz[0], xyz[1], xyz[2]);
		
		ChildAbility child = Instantiate(GamePrefabs.Instance.childBot, position, Quaternion.identity).GetComponentInChildren<ChildAbility>(true);
		child.parent = makeChildAbility;
		child.age = growUpAge;
		grownChilds.Add(new GrownChild(child, position));
	}
	
	private void OnChildBorn(ChildAbility child)
	{
		childs.Add(child);
	}
	
	public void OnChildDies(Health health, string source)
	{
		ChildAbility child = health.GetAbility<ChildAbility>();
		// The dead child is lifted as a deactivator of MakeChildAbility. Once no children remain,
		// the self-deactivator of MakeChildAbility is lifted too and a message is shown.
		if (child)
		{
			makeChildAbility.RemoveDeactivator(child);
			childs.Remove(child);
		}
		
		if (childs.Count == 0)
		{
			LANRIDOR.GameManager.Instance.ShowInfo("All your kids starved to death!");
			makeChildAbility.RemoveDeactivator(makeChildAbility);
		}
	}
	
	public void OnChildBecomeAlly(AllyAbility ally)
	{
		// Entries are matched by animal, and the saved list is rewritten afterwards so the
		// recruited child does not respawn on the next load.
		grownChilds.RemoveAll(o => o.child.animal == ally.animal);
		SaveGrownChilds();
	}
	
	private void SaveGrownChilds()
	{
		PlayerPrefs.SetInt("grownChildsCount", grownChilds.Count);
		for (int i = 0; i < grownChilds.Count; i++)
			PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
	}
	
	public void RemoveGrownChild(ChildAbility grownChild)
	{
		for (int i = 0; i < grownChilds.Count; i++)
		{
			if (grownChilds[i].child == grownChild)
			{
				grownChilds.RemoveAt(i);
				break;
			}
		}
		
		// Keys past the new count stay in PlayerPrefs but are not read, because loading stops at
		// grownChildsCount.
		PlayerPrefs.SetInt("grownChildsCount", grownChilds.Count);
		for (int i = 0; i < grownChilds.Count; i++)
			PlayerPrefs.SetString("grownChild_" + i, grownChilds[i].position.ToString());
	}
	
	public void StartGrowUp()
	{
		foreach (ChildAbility child in childs)
		{
			AllyAbility childAlly = child.GetAbility<AllyAbility>();
			// Children already in the grown list are skipped. The list is cleared afterwards, so
			// children without an AllyAbility are dropped from tracking as well.
			if (childAlly != null && !grownChilds.Exists(o => o.child == child))
			{
				childAlly.SetAlly(animal);
				
				getAllysAbility.allies.Add(childAlly);
			}
		}
		
		childs.Clear();
	}
}

using UnityEngine;

/// <summary>
/// Lets this animal join a leader's side as an ally.
/// </summary>
public class AllyAbility : Ability
{
	public bool isAlly;
	
	/// <summary>
	/// Joins the leader's side and counts in its saved alliesCount; the caller adds it to allies.
	/// </summary>
	public void SetAlly(Animal leader)
	{
		isAlly = true;
		animal.side = leader.side;
		
		GetAllysAbility leaderAllys = leader.GetAbility<GetAllysAbility>();
		leaderAllys.alliesCount++;
		PlayerPrefs.SetInt("alliesCount", leaderAllys.alliesCount);
		
		ChildAbility child = GetAbility<ChildAbility>();
		if (child && child.parent)
			child.parent.GetAbility<ParentAbility>().OnChildBecomeAlly(this);
	}
}

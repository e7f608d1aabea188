using UnityEngine;

/// <summary>
/// Grows one Age stage every stageTime seconds; at the parent's growUpAge the parent's children
/// grow up into allies. Its death is reported to the parent.
/// </summary>
public class ChildAbility : PassiveAbility
{
	public MakeChildAbility parent;
	public Age age;
	public float stageTime = 60f;
	
	private float stageProgress;
	private bool dead;
	
	public override void Act()
	{
		base.Act();
		
		if (!parent)
			return;
		
		// A grown child (also one restored from the saved records) doesn't grow again.
		ParentAbility parentAbility = parent.GetAbility<ParentAbility>();
		if (age >= parentAbility.growUpAge)
			return;
		
		stageProgress += refreshTime > 0f ? refreshTime : Time.deltaTime;
		if (stageProgress < stageTime)
			return;
		
		stageProgress -= stageTime;
		age++;
		
		if (age == parentAbility.growUpAge)
		{
			Destroy(Instantiate(GamePrefabs.Instance.childGrowUpParticles, animal.transform.position, Quaternion.identity), 5f);
			parentAbility.StartGrowUp();
		}
	}
	
	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		
		// Health.Die deactivates every ability of the animal; only that deactivation is a death.
		Health health = GetAbility<Health>();
		if (dead || !parent || health.Value > 0f)
			return;
		
		dead = true;
		ParentAbility parentAbility = parent.GetAbility<ParentAbility>();
		if (parentAbility.grownChilds.Exists(o => o.child == this))
			parentAbility.RemoveGrownChild(this);
		else
			parentAbility.OnChildDies(health, "death");
	}
}

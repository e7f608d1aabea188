using UnityEngine;
using LANRIDOR;

public class EatAbility : ActiveAbility
{
	public Food food;
	
	public float damage = 1f;
	
	public PlayerTriggerCollider triggerCollider;
	
	private Health health;
	private Satiety satiety;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		health = GetAbility<Health>();
		satiety = GetAbility<Satiety>();
		
		triggerCollider.itemCheckers.Add(this);
	}

	public override bool CheckItem(GameObject item)
	{
		if (item.CompareTag("food") || item.CompareTag("specialFood"))
		{
			food = Food.Check(item);
			AddActivator(item);
			return true;
		}
		
		return false;
	}

	public override void UncheckItem(GameObject item)
	{
		// The food is forgotten only when it belonged to the item that left.
		if (RemoveActivator(item) && food == item.GetComponentInParent<Food>())
			food = null;
	}

	public override void Act()
	{
		base.Act();
		
		if (food == null) return;
		
		animal.animator.SetTrigger("eat");
		
		// The last bite clears food through Ate, so the restore values are read from a local.
		Food f = food;
		float share = f.Eat(this, damage);
		
		health.Regen(share * f.healthRestore);
		satiety.Value += share * f.satietyRestore;
	}
	
	public void Ate(float size)
	{
		RemoveActivator(food.gameObject);
		food = null;
		
		if (playerAbility)
			GameManager.Instance.scores += Mathf.RoundToInt(size);
	}
}

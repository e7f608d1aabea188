/*
 * Replaces normal movement with swimming while the animal is inside water-layer triggers.
 * CheckItem and UncheckItem keep waterObjects in step and add the self-deactivator when the last
 * water object is left, and Activate removes it. Activation turns off gravity and deactivates
 * abilitiesToDeactivate, and deactivation reverses both. Move steers from the input of the sibling
 * MoveAbility and sets the body velocity directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwimAbility : MoveAbility
{
	[Header("Swim")]
	
	public bool activeAtStart;
	
	public PlayerTriggerCollider trigger;
	public float swimSpeed = 3f;
	public float rotateAngles = 30f;
	
	public GameObject diveButton;
	public GameObject controls;
	
	public List<Ability> abilitiesToDeactivate;

	private MoveAbility move;
	
	private int waterLayer;
	
	[SerializeField, ColorBackground(ColorBackground.ColorType.DebugOnly)]
	private List<GameObject> waterObjects;
	
	private FlyAbility fly;
	
	private float currentSwimSpeed;
	private bool swimForward;
	
	public override void AbilityAwake()
	{
		base.AbilityAwake();
		
		waterObjects = new List<GameObject>();
	}
	
	public override void AbilityStart()
	{
		move = GetAbility<MoveAbility>();
		
		// Unless activeAtStart is set, the ability starts blocked by its own deactivator.
		if (!activeAtStart)
			AddDeactivator(this);

		base.AbilityStart();

		trigger.itemCheckers.Add(this);

		fly = GetAbility<FlyAbility>();
		
		waterLayer = LayerMask.NameToLayer("Water");
	}

	protected override void OnActivate()
	{
		base.OnActivate();

		animal.rb.useGravity = false;
		
		foreach (var ability in abilitiesToDeactivate)
			ability.AddDeactivator(this);
		
		animal.animator.SetInteger("moveType", -1);
		CheckButtons();
	}
	
	protected override void Move()
	{
		// Speed eases at rate 4 per second toward swimSpeed while swimForward is set or a boost
		// lifts speedMultiplyer above 1, and toward 0 otherwise.
		currentSwimSpeed = Mathf.Lerp(currentSwimSpeed, (!swimForward && !(speedMultiplyer > 1)) ? 0f : swimSpeed, Time.deltaTime * 4);
		
		// Input is remapped so that stick x turns and stick z becomes vertical; z is then replaced
		// by the forward flag.
		Vector3 controlsSwim = new Vector3(move.moveDirection.x, move.moveDirection.z, move.moveDirection.y);
			controlsSwim.z = (!swimForward) ? 0 : 1;
		
		Vector3 swimVector = animal.transform.forward.XZ().normalized * currentSwimSpeed * moveSpeed;
		// Vertical motion comes from input times swimSpeed on its own, and both parts are then
		// scaled by speedMultiplyer.
		Vector3 upVector = Vector3.up * controlsSwim.y * swimSpeed;
			
		Vector3 finalVector = (swimVector + upVector) * speedMultiplyer;
		
		animal.transform.eulerAngles += Vector3.up * (controlsSwim.x * rotateSpeed) * refreshTime;
		
		Vector3 currentEuler = animal.transform.eulerAngles;
		// Angles above 180 become negative so that lerping toward small tilts goes the short way;
		// for example, 350 becomes -10.
		if (currentEuler.x > 180)
			currentEuler.x -= 360;

		if (currentEuler.z > 180)
			currentEuler.z -= 360;
		
		// Pitch leans against vertical input and roll against turn input, by up to rotateAngles;
		// full up input with rotateAngles 30 targets a pitch of -30.
		Vector3 toEuler = Vector3.Lerp(currentEuler, animal.transform.eulerAngles.Y() - Vector3.right * controlsSwim.y * rotateAngles - Vector3.forward * controlsSwim.x * rotateAngles, refreshTime * 4);
		animal.transform.eulerAngles = toEuler;
		
		animal.rb.velocity = finalVector;
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();

		animal.rb.useGravity = true;
		swimForward = false;
		currentSwimSpeed = 0f;
		
		foreach (var ability in abilitiesToDeactivate)
			ability.RemoveDeactivator(this);
		
		CheckButtons();
	}

	private void CheckButtons()
	{
		if (inMenu) return;
		
		if (playerAbility)
		{
			if (active)
			{
				diveButton.SetActive(false);
				controls.SetActive(true);
			}
			else
			{
				controls.SetActive(false);
				
				// The dive button shows only while the animal touches water but is not swimming.
				if (waterObjects.Count > 0)
				{
					diveButton.SetActive(true);
				}
				else
				{
					diveButton.SetActive(false);
				}
			}
		}
	}

	public override bool CheckItem(GameObject item)
	{
		if (item.layer == waterLayer)
		{
			// Entering water while flying starts swimming at once and lifts fly as a deactivator
			// of this ability.
			if (fly != null && fly.active)
			{
				RemoveDeactivator(this);
				
				RemoveDeactivator(fly);
			}
			
			waterObjects.Add(item);
			
			CheckButtons();
			
			return true;
		}
		
		return false;
	}
	
	public override void UncheckItem(GameObject item)
	{
		if (item.layer == waterLayer)
		{
			waterObjects.Remove(item);
			
			// Swimming stops only when the last water object is left, so overlapping water volumes
			// do not end it early.
			if (waterObjects.Count == 0)
				AddDeactivator(this);
			
			CheckButtons();
		}
	}
	
	/// <summary>
	/// swimForward drives both the forward speed target and the forward component in Move.
	/// </summary>
	public void Up(bool up)
	{
		swimForward = up;
	}
	
	public void Activate()
	{
		RemoveDeactivator(this);
	}
}

/*
 * Turns a two-part camera rig from the control panel's drag input, or eases it back to rest while
 * the animal moves forward.
 */
using UnityEngine;

public class RotateCamAbility : PassiveAbility
{
	public Transform camRigX, camRigY;
	
	private MoveAbility moveAbility;
	
	public override void AbilityStart()
	{
		base.AbilityStart();
		
		moveAbility = GetAbility<MoveAbility>();
	}

	public override void Act()
	{
		if (ControlsPanel.Instance == null) return;
		
		float forwardInput = moveAbility.moveDirection.z;
		
		// When ControlsPanel is inactive and forward input exceeds 0.1, both rigs lerp toward
		// identity at rate 8 per second. Otherwise drag x yaws camRigX and drag y pitches camRigY.
		if (!ControlsPanel.Instance.active && Mathf.Abs(forwardInput) > 0.1f)
		{
			camRigX.localRotation = Quaternion.Lerp(camRigX.localRotation, Quaternion.identity, Time.deltaTime * 8f);
			camRigY.localRotation = Quaternion.Lerp(camRigY.localRotation, Quaternion.identity, Time.deltaTime * 8f);
		}
		else
		{
			Vector3 dragPosition = ControlsPanel.Instance.currentVector;
			
			camRigY.Rotate(dragPosition.y, 0, 0);
			camRigX.Rotate(0, -dragPosition.x, 0);
		}
	}
}

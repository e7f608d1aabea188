using UnityEngine;

/// <summary>
/// Walks the animal: moveDirection.x turns it and moveDirection.z moves it forward.
/// </summary>
public class MoveAbility : PassiveAbility
{
	public Vector3 moveDirection;
	public float moveSpeed = 5f;
	public float rotateSpeed = 90f;
	public float speedMultiplyer = 1f;
	
	public override void Act()
	{
		base.Act();
		
		Move();
	}
	
	protected virtual void Move()
	{
		animal.transform.Rotate(0, moveDirection.x * rotateSpeed * refreshTime, 0);
		
		Vector3 velocity = animal.transform.forward.XZ().normalized * moveDirection.z * moveSpeed * speedMultiplyer;
		animal.rb.velocity = velocity + animal.rb.velocity.Y();
		
		animal.animator.SetBool("move", moveDirection.z != 0);
	}
}

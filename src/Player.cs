/// <summary>
/// The player animal; Awake makes the most recently woken Player the static Instance.
/// </summary>
public class Player : Animal
{
	public static Player Instance;
	
	protected override void Awake()
	{
		base.Awake();
		
		Instance = this;
	}
}

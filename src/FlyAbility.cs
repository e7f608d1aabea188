/// <summary>
/// A MoveAbility subtype that adds nothing and walks exactly like MoveAbility.
/// </summary>
public class FlyAbility : MoveAbility
{
}

/// <summary>
/// Marks a predator: killing it pays more.
/// </summary>
public class AgressiveAbility : Ability
{
}

/// <summary>
/// Marks a boss: killing it pays most, and its corpse is special food.
/// </summary>
public class BossAbility : Ability
{
}

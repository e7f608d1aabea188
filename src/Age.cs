/// <summary>
/// Growth stages in order; ChildAbility compares and increments them as numbers.
/// </summary>
public enum Age { Baby, Child, Teen, Adult }

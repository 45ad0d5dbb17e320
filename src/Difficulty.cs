/// <summary>
/// Level difficulty. Saves hold it as a number, so the order must not change.
/// </summary>
public enum Difficulty
{
    NONE,
    BASIC,
    EASY,
    MEDIUM,
    HARD,
    BONUS,
    CHALLENGE,
    ENDLESS,
    PORTALS,
    MAGNETS
}

using CYMEZO.Game;

/// <summary>
/// The random-name tables of the nickname screen; the same tables GamerHelper.RandomName uses.
/// </summary>
public class FirstNameConstants
{
    public static readonly string[] FIRSTNAME = GamerNameConstants.FIRSTNAME;

    public static readonly string[] LASTNAME = GamerNameConstants.LASTNAME;
}

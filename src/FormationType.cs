/// <summary>
/// Formation groups of the gamer. Campaign is group 1, the group GetFormationHeroList reads by
/// default.
/// </summary>
public class FormationType
{
    public const int Campaign = 1;
}

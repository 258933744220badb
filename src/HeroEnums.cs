/// <summary>
/// Explicitly numbered enums: a hero container kind, either whole or fragment, and the hero sort
/// keys.
/// </summary>
public enum ContainerType
{
    HERO_WHOLE = 0,
    HERO_FRAGMENT = 1,
}

public enum HeroSortType
{
    LEVEL = 0,
    STARLEVEL = 1,
    TYPE = 2,
    TIME = 3,
    POWER = 4,
    HP = 5,
    COUNTRY = 6,
    RANK = 7,
    TOTALTYPE = 8,
    DEX_ID = 9,
    SELL_PRICE = 10,
    HERO_TYPE = 11,
}

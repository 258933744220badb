using OBRONEX.BattleModel;

/// <summary>
/// Battle attributes of a hero by their Character index, as ATTR_CHANGED events carry them.
/// </summary>
public enum HeroAttributeType
{
    PHYSIC_DAMAGE = Character.INDEX_PHYSICDMG
}

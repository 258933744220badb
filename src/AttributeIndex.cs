using OBRONEX.BattleModel;

/// <summary>
/// Indexes of a battle Character's attributes, as ATTR_CHANGED events carry them.
/// </summary>
public enum AttributeIndex
{
    ATTACK_FREQ = Character.INDEX_ATKFREQ
}

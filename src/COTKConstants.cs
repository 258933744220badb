using OBRONEX.BattleModel;

public class COTKConstants
{
    /// <summary>
    /// Attribute indexes of a combat unit. The Character stats take 0 to ATTRIBUTE_COUNT - 1;
    /// ATTACHED_AP is the first index after them.
    /// </summary>
    public enum CombatUnitAttrName
    {
        ATTACHED_AP = Character.ATTRIBUTE_COUNT
    }
}

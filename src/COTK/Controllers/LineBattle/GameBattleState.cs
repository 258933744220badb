namespace COTK.Controllers.LineBattle
{
    /// <summary>
    /// Battle flow states; the two checkout states separate losing and winning outcomes.
    /// </summary>
    public enum GameBattleState
    {
        BATTLING,
        SWITCHING,
        LOSECHECKOUT,
        WINCHECKOUT

    }
}

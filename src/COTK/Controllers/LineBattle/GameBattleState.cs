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
        WINCHECKOUT,
        /// <summary>
        /// Other names of the states above, as the battle manager's state table names them.
        /// </summary>
        BATTLE_IN = BATTLING,
        BATTLE_SWITCH_SCENE = SWITCHING,
        BATTLE_CHECK_OUT = LOSECHECKOUT

    }
}

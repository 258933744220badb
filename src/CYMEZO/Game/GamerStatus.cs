namespace CYMEZO.Game
{
	/// <summary>
	/// <para>Gamer has three states:</para>
	///
	/// <para>Normal - Available to do anything.</para>
	/// <para>Battle - Not allowed to do anything that runs in a battle.</para>
	/// 
	/// <para>There are some transition between states.</para>
	/// <para>Gamer.Normal -wantToBattle-> Gamer.Battle</para>
	/// <para>Gamer.Battle -endBattle-> Gamer.Normal/Gamer.Dead</para>
	/// </summary>
	public enum GamerStatus
	{
		/// <summary>
		/// Normal must stay 0 so a default-initialised status reads as Normal; Dead is 2 and per
		/// the summary is entered only from Battle.
		/// </summary>
		Normal = 0,/// <summary>Gamer can do anything.</summary>
		Battle,/// <summary>Gamer is in a battle.</summary>
		Dead/// <summary>Gamer is dead.</summary>
	}
}

/*
 * Groups one BattleData and one FarmData reference; FarmData holds no state.
 */
using CYMEZO.Game;

namespace COTK.Models
{
    public class GameDataCenter
    {
        public BattleData battleData;
		public FarmData farmData;
    }

	public class FarmData
	{
		public FarmData()
		{
			
		}
	}

}

/*
 * Counts turns: UpdateTurn advances both counters, while ResetLocalTurn zeroes only SceneLocalTurn
 * and leaves TotalTurn running.
 */
namespace COTK.Models {
public class Turn {

		public int TotalTurn { get; private set; }

		public int SceneLocalTurn { get; private set; }

		public Turn ()
		{
		}

		public void UpdateTurn ()
		{
			++TotalTurn;
			++SceneLocalTurn;
		}

		public void ResetLocalTurn ()
		{
			SceneLocalTurn = 0;
		}

}

}

/*
 * Adapts a TurnHandler delegate to ITurnLogic, invoking it on any turn.
 */
namespace animation
{
public class ITurnHandler:ITurnLogic {
	private TurnHandler turnHandler;

	public ITurnHandler(TurnHandler turnHandler) {
		this.turnHandler = turnHandler;
	}

	public void onTurn(int turn) {
		turnHandler.Invoke();
	}
}
}

/// <summary>
/// Implements the game-event observer, singling out in update the events named with the
/// present-update constant.
/// </summary>
public class DailyPresentObserver : model.IObserver<model.GameEvent> {
	public DailyPresentObserver () {
	}

	public void update(model.IObservable<model.GameEvent> notifier ,model.GameEvent evt) {
		if (evt.getName ().Equals (model.EventConstants.EVT_PRESENTUPDATE)) {
		}
	}
}

/*
 * A parameterless delegate type with a void return, used as a fury-changed callback.
 */
using OBRONEX.BattleModel;

namespace model.fury
{
	public delegate void OnFuryChanged();
}

/*
 * Separates plain message mail (0) from mail that carries a reward (1).
 */
namespace CYMEZO.Game
{
	public enum MailType
	{
		Message = 0,
		Reward
	}
}

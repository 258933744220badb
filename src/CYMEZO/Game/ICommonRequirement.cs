/*
 * Exposes a settable integer level that implementers require.
 */
namespace CYMEZO.Game
{
	public interface ICommonRequirement
	{
		int RequireLevel
		{ get; set; }
	}
}

using COTK.Models;

namespace model.skill
{
	/// <summary>
	/// Attach and detach are expected to be called as a pair for the same unit.
	/// </summary>
	public interface IAuraEffect
	{
		/// <summary>
		/// Adds myself(EffectModel) into effect list of the specified unit(HeroUnitModel).
		/// </summary>
		/// <param name="hero">Hero.</param>
		void addEffectOn (HeroUnitModel hero);

		/// <summary>
		/// Removes myself(EffectModel) from the effect list of the unit on which I was attached.
		/// </summary>
		/// <param name="hero">Hero.</param>
		void dettachEffectOn (HeroUnitModel hero);
	}
}

/*
 * Gacha kinds with implicit values from GACHA_NORMAL at 0 through GACHA_CHAIN at 6.
 */
namespace model.gacha
{
	public enum GachaType
	{
		GACHA_NORMAL,
		GACHA_MIDDLE,
		GACHA_HIGH,
		GACHA_EXTREM,
		GACHA_PERFERT,
		GACHA_GEM,
		GACHA_CHAIN
	}
}

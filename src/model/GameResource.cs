namespace model
{
/// <summary>
/// WOOD is implicitly 0, so an unset GameResource reads as wood.
/// </summary>
public enum GameResource
{
	/** Represents wood type of game resource, may not be used currently. */
	WOOD,
	
	/**
	 * Represents food type of game resource. This is also called "population" since food is the
	 * most essential living material.
	 */
	FOOD,
	
	/** Represents general currency type of game resource. */
	GOLD,
	
	/** Represents right to use world phases, which is worth a lot of money. */
	GEM
}
}

namespace model
{
	/// <summary>
	/// An amount of one game resource, as a price or a reward.
	/// </summary>
	public class ResourceCost
	{
		private GameResource type;

		private int cost;

		public ResourceCost(GameResource type, int cost)
		{
			this.type = type;
			this.cost = cost;
		}

		public GameResource getType()
		{
			return type;
		}

		public int getCost()
		{
			return cost;
		}
	}
}

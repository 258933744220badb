/*
 * Tracks which hero IDs the player owns and has met, as two sets. initData decodes packed bit
 * groups from XML into IDs, and updateData adds plain IDs. Neither clears what is already stored;
 * clean empties everything.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CYMEZO.Game;

namespace model.hero
{
	public class HeroDex
	{
		protected List<HeroContainer> totalOrderHeros;
		protected HashSet<int> ownedHeroes;
		protected HashSet<int> metHeroes;

		public HeroDex()
		{
			this.totalOrderHeros = new List<HeroContainer>();
			this.ownedHeroes = new HashSet<int>();
			this.metHeroes = new HashSet<int>();
		}

		public bool isMet(int heroID)
		{
			return this.metHeroes.Contains(heroID);
		}

		public bool isOwned(int heroID)
		{
			return this.ownedHeroes.Contains(heroID);
		}

		public List<HeroContainer> getDexHeroes()
		{
			return this.totalOrderHeros;
		}

		protected void init()
		{
		}

		public void initData(XmlNode node)
		{
			if (this.totalOrderHeros.Count == 0)
			{
				this.init();
			}
			if (node == null)
			{
				return;
			}
			XmlNodeList list = node.SelectNodes("hero_type");
			int num2 = 0;
			foreach (XmlNode node2 in list)
			{
				// Here heroID is a bit group, not an ID, and the node's position in the list picks
				// its ID range.
				int intGroup = int.Parse(node2.Attributes["heroID"].Value);
				paserIntToGroup(intGroup, num2, this.ownedHeroes);
				num2++;
			}
			list = node.SelectNodes("hero_met");
			num2 = 0;
			foreach (XmlNode node3 in list)
			{
				int num3 = int.Parse(node3.Attributes["heroID"].Value);
				paserIntToGroup(num3, num2, this.metHeroes);
				num2++;
			}
		}

		public void updateData(XmlNode node)
		{
			if (this.totalOrderHeros.Count == 0)
			{
				this.init();
			}
			if (node == null)
			{
				return;
			}
			XmlNodeList list = node.SelectNodes("hero_type");
			foreach (XmlNode node2 in list)
			{
				// Unlike initData, each heroID here is taken as a single ID.
				int item = int.Parse(node2.Attributes["heroID"].Value);
				this.ownedHeroes.Add(item);
			}
			list = node.SelectNodes("hero_met");
			foreach (XmlNode node3 in list)
			{
				int num2 = int.Parse(node3.Attributes["heroID"].Value);
				this.metHeroes.Add(num2);
			}
		}

		public void addMetHero(int heroID)
		{
			this.metHeroes.Add(heroID);
		}

		public void addOwnedHero(int heroID)
		{
			this.ownedHeroes.Add(heroID);
		}

		public void paserIntToGroup(int intGroup, int id, HashSet<int> heros)
		{
			// Bits 0..30 of group index id map to IDs id*31 + bit. For example, group 1 with value
			// 5 (bits 0 and 2) adds 31 and 33. Bit 31, the sign bit, is never read.
			for (int i = 0; i < 31; i++)
			{
				if (((1 << i) & intGroup) > 0)
				{
					int num2 = i + (id * 0x1f);
					heros.Add(num2);
				}
			}
		}

		public void clean()
		{
			this.totalOrderHeros.Clear();
			this.ownedHeroes.Clear();
			this.metHeroes.Clear();
		}
	}
}

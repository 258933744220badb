/*
 * Keeps a level-to-star map filled from lvInfo XML nodes and hands out copies of it.
 */
namespace model.level
{
	using System;
	using System.Collections.Generic;
	using System.Xml;

	public class LevelManager : model.IObservable<GameEvent>
	{
		private Dictionary<int, int> lv2star;

		public LevelManager()
		{
			lv2star = new Dictionary<int, int>();
		}

		public void updateData(XmlNode data)
		{
			XmlNodeList part0 = data.SelectNodes("lvInfo");
			if (part0 == null)
				return;
			foreach (XmlNode node2 in part0)
			{
				int num = int.Parse(node2.Attributes["lv"].Value);
				int num2 = int.Parse(node2.Attributes["lvStar"].Value);
				// A repeated level overwrites its earlier star value, so the last node wins.
				if (!lv2star.ContainsKey(num))
				{
					lv2star.Add(num, num2);
				}
				else
				{
					lv2star[num] = num2;
				}
			}
		}
			
		public Dictionary<int, int> getLv2Star()
		{
			// Callers get a fresh copy, so changes to it never reach the stored map.
			Dictionary<int, int> dict = new Dictionary<int, int>();
			foreach(var pair in this.lv2star)
			{
				dict.Add(pair.Key, pair.Value);
			}
			return dict;
		}
	}
}

/*
 * Lazily created singleton that returns a random localized tip; Init must run first to count the
 * consecutive "tips-N" keys.
 */
using System;
using UnityEngine;

namespace model
{
	public class TipManager
	{

		private static TipManager INSTANCE;

		private int max_tip;

		private bool isInit;

		private readonly string Tip_Prefix = "tips-";

		public TipManager()
		{
			this.isInit = false;
		}

		public static TipManager getInstance()
		{
			if (INSTANCE == null)
			{
				TipManager.INSTANCE = new TipManager();
			}
			return INSTANCE;
		}

		public void Init()
		{
			int i;
			// Stops at the first i whose lookup returns the key text itself; with tips-1 to tips-3
			// defined, i ends at 4.
			for (i = 1; !LanguageCache.Get(this.Tip_Prefix + i).Equals(this.Tip_Prefix + i); i++)
			{
			}
			this.max_tip = i;
			this.isInit = true;
		}

		public string GetTip()
		{
			string result;
			if (this.isInit)
			{
				// The int max is exclusive, so max_tip 4 gives 1 to 3.
				int index = UnityEngine.Random.Range(1, this.max_tip);
				string key = this.Tip_Prefix + index;
				result = LanguageCache.Get(key);
			}
			else
			{
				Debug.Log("not init");
				result = null;
			}
			return result;
		}
	}
}

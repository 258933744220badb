/*
 * Loads a battle description from an asset bundle for the tutorial. It replaces the cached battle
 * data with it and marks that data as a tutorial.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using COTK.Models;
using DrasaNia.Framework;
using COTK.Helpers;
using model;

namespace COTK.Controllers.IntroImpl { 
	public class BattleDataFaker : IDataFaker {
		private AssetBundle assetBundle;
		private string battleName;
		public BattleDataFaker(AssetBundle ast, string battleName) {
			assetBundle = ast;
			this.battleName = battleName;
		}

		public void FakeData() {
			// The asset name is the battleName given to the constructor.
			TextAsset asset = (TextAsset)assetBundle.Load(battleName);
			byte[] data = TextAssetHelper.Object2ByteArray(asset);
			// Overwrites whatever battle data was cached before.
			LocalCache.battleData = SerializationHelper.Deserialize<BattleData>(data);
			LocalCache.battleData.IsTutorial = true;
		}

		public void RestoreData() {
		}
	}
}

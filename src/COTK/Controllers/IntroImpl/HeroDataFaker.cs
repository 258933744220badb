/*
 * Swaps the player's hero list for heroes deserialized from a text asset in the given bundle, then
 * puts the original list back on restore. FakeData must run before RestoreData, because restore
 * assigns whatever reference was saved.
 */
using System.Collections.Generic;
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using COTK.Helpers;
using model;
using model.hero;
using COTK.Models;

namespace COTK.Controllers.IntroImpl
{
    public class HeroDataFaker : IDataFaker
    {
        private List<HeroContainer> orgHeroes;
        private string filePath;
        private AssetBundle bundle;

        public HeroDataFaker(AssetBundle bundle, string path)
        {
            this.bundle = bundle;
            this.filePath = path;
        }

        #region IDataFaker implementation

        public void FakeData()
        {
            // This keeps the list reference, not a copy. A second FakeData before RestoreData
            // would save the fake list in place of the original.
            orgHeroes = LocalCache.Gamer.HeroList;
            //从文件系统获取假数据
            var text = (TextAsset)bundle.Load(filePath);
            byte[] bytes = TextAssetHelper.Object2ByteArray(text);
            var heroData = SerializationHelper.Deserialize<HeroData>(bytes);
            List<HeroContainer> fakeHeroes = new List<HeroContainer>();
            // Each deserialized hero is wrapped in a new HeroContainer; the list built from them
            // replaces the player's list as a whole.
            foreach (Hero hero in heroData.heroes)
            {
                fakeHeroes.Add(new HeroContainer(hero));
            }
            LocalCache.Gamer.HeroList = fakeHeroes;

        }

        public void RestoreData()
        {
            LocalCache.Gamer.HeroList = orgHeroes;
        }

        #endregion
    }
}

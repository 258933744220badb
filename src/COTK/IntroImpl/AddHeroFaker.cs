/*
 * Tutorial data faker that temporarily adds heroes read from an asset bundle to the cached gamer's
 * hero list. RestoreData removes those same heroes again. FakeData must run before RestoreData,
 * because the list of added heroes is only created there.
 */
using System.Collections.Generic;
using OBRONEX.IntroSystem;
using UnityEngine;
using COTK.Models;
using COTK.Helpers;
using DrasaNia.Framework;
using model.hero;

namespace COTK.IntroImpl
{
    public class AddHeroFaker : IDataFaker
    {
        List<HeroContainer> heroAdded;
        string filePath;
        AssetBundle bundle;
        public AddHeroFaker(AssetBundle bundle, string path)
        {
            this.bundle = bundle;
            this.filePath = path;
        }

        public void FakeData()
        {
            TextAsset asset = (TextAsset)bundle.Load(filePath);
            byte[] data = TextAssetHelper.Object2ByteArray(asset);
            HeroData heroData = SerializationHelper.Deserialize<HeroData>(data);
            // A new list on each call, so a later RestoreData removes only the heroes from the
            // most recent FakeData.
            heroAdded = new List<HeroContainer>();
            foreach (var item in heroData.heroes)
            {
                heroAdded.Add(new HeroContainer(item));
            }
            LocalCache.Gamer.HeroList.AddRange(heroAdded);
        }

        public void RestoreData()
        {
            // Removes the entries recorded in heroAdded and leaves heroes that were already owned
            // in place.
            heroAdded.ForEach(u => { LocalCache.Gamer.HeroList.Remove(u); });
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using CYMEZO.Client;
using CYMEZO.Game;
using DrasaNia.Framework;
using OBRONEX.BundleManager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Table rows: loading a table bundle into SourceCache, and the rows' text cells parsed into values.</summary>
    public class SourceTests
    {
        [Fact]
        public void LoadSourceReadsADownloadedTableIntoSourceCacheAndPricesRefreshesByCount()
        {
            Harness.Start();
            // Rows get the client's source version, the one SourceCache then checks them against.
            GameClient.Instance().SourceVersion = 0;
            var rows = new List<ShopSource> { new ShopSource { ShopID = 7, Name = "Black market", RefreshRMB = "10, 20,50" } };
            string file = Path.Combine(Application.persistentDataPath, "ShopSource" + AssetBundleLoader.SUFFIX);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(file, SerializationHelper.Serialize(rows));
            bool loaded = false;
            try
            {
                AssetBundleLoader.getInstance().scanAssetBundle();
                ClientHelper.LoadSource<ShopSource>(() => loaded = true);
                Harness.Until(() => loaded);
            }
            finally
            {
                File.Delete(file);
                AssetBundleLoader.getInstance().scanAssetBundle();
            }

            Assert.Equal("Black market", SourceCache<ShopSource>.GetSource(7).Name);
            var shop = new Shop { ShopID = 7 };
            Assert.Equal(10, Calculation.Instance().GetShopRefreshPrice(shop));
            shop.DailyRefreshTimes = 2;
            Assert.Equal(50, Calculation.Instance().GetShopRefreshPrice(shop));
        }

        [Fact]
        public void EntityCellsSplitIntoTheirFields()
        {
            var value = new GameValue();
            value.Deserialize("2^30");
            Assert.Equal(GameValueType.RMB, value.Type);
            Assert.Equal(30, value.Value);

            var reagent = new Reagent();
            reagent.Deserialize("3001$4");
            Assert.Equal(3001, reagent.ItemID);
            Assert.Equal(4, reagent.Number);

            var floor = new TowerFloorData();
            floor.Deserialize("2$11,12$$500");
            Assert.Equal((TowerDifficulty)2, floor.Difficulty);
            Assert.Equal(new[] { 11, 12 }, floor.ItemDropGroupList);
            Assert.Empty(floor.TokenList);
            Assert.Equal(new[] { 500 }, floor.MoneyList);
            Assert.Equal("2$11,12$$500", floor.Serialize());

            var group = new SpecialActivityGroup();
            group.Deserialize(" 3 ^ 200 ");
            Assert.Equal(3, group.Group);
            Assert.Equal(200, group.RewardID);
            Assert.Equal(0, group.RankSize);
        }

        [Fact]
        public void ListCellsSplitOnCommas()
        {
            Assert.Equal(new[] { 3, 7 }, new HeroSource { Icon = "3, 7" }.GetHeadIcon());
            Assert.Equal(new[] { 1, 2 }, new SkillSource { Trigger = "1,2" }.GetTriggerList());

            Dictionary<string, float> particles = new BulletSource { Particle = "fire:1.5,smoke:2" }.GetParticles();
            Assert.Equal(1.5f, particles["fire"]);
            Assert.Equal(2f, particles["smoke"]);
        }
    }
}

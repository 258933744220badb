/*
 * Writes a one-row ShopSource table as a serialized file where AssetBundleLoader scans, reads it
 * through ClientHelper.LoadSource, and checks the row in SourceCache and the refresh prices taken
 * from its RefreshRMB list.
 */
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
    /// <summary>Table rows: loading a table bundle into SourceCache.</summary>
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
                // LoadSource reports through the callback, which the Until below polls.
                ClientHelper.LoadSource<ShopSource>(() => loaded = true);
                Harness.Until(() => loaded);
            }
            finally
            {
                // The file is deleted and the scan repeated even on failure, so later tests do not
                // pick up this table.
                File.Delete(file);
                AssetBundleLoader.getInstance().scanAssetBundle();
            }

            Assert.Equal("Black market", SourceCache<ShopSource>.GetSource(7).Name);
            var shop = new Shop { ShopID = 7 };
            // RefreshRMB "10, 20,50" is read despite its uneven spaces: a count of 0 prices 10 and
            // a count of 2 prices 50.
            Assert.Equal(10, Calculation.Instance().GetShopRefreshPrice(shop));
            shop.DailyRefreshTimes = 2;
            Assert.Equal(50, Calculation.Instance().GetShopRefreshPrice(shop));
        }
    }
}

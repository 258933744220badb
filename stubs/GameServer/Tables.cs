// Stand-in for the game's server: loads the tables the game loads (ClientHelper.ReloadSource) into
// SourceCache<T>, from the same bytes: the one-file bundle <folder>/<Type>.assetbundle holds the protobuf
// List<T> that ClientHelper.LoadSource deserializes.
using System;
using System.Collections.Generic;
using System.IO;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static class Tables
    {
        public static void Load(string folder)
        {
            Load<SpecialActivitySource>(folder);
            Load<BattleSource>(folder);
            Load<BulletSource>(folder);
            Load<CampaignSource>(folder);
            Load<FormationSource>(folder);
            Load<GachaSource>(folder);
            Load<HeroSource>(folder);
            Load<ItemDropGroupSource>(folder);
            Load<ItemSource>(folder);
            Load<MobSource>(folder);
            Load<QuestSource>(folder);
            Load<RewardSource>(folder);
            Load<ShopSource>(folder);
            Load<SkillSource>(folder);
            Load<HeroForgeGroupSource>(folder);
            Load<LegendCampaignSource>(folder);
            Load<LegendSource>(folder);
            Load<BuffSource>(folder);
            Load<DeblockSource>(folder);
            Load<TowerSource>(folder);
        }

        /// <summary>
        /// A table whose file is missing stays empty, and the server says so.
        /// </summary>
        static void Load<T>(string folder) where T : ISource, new()
        {
            string typeName = typeof(T).Name;
            string path = Path.Combine(folder, typeName + ".assetbundle");
            if (!File.Exists(path))
            {
                Console.WriteLine("GameServer: no table " + path);
                return;
            }

            List<T> s_list = SerializationHelper.Deserialize<List<T>>(File.ReadAllBytes(path));
            Dictionary<Int32, T> s_table = new Dictionary<Int32, T>();
            foreach (T s in s_list)
            {
                // The same version as the game's (GameClient.SourceVersion, 0), so the contracts' Data
                // properties find their rows.
                s.SourceVersion = 0;
                s_table.Add(s);
            }
            SourceCache<T>.InitializeSourceTable(s_table, 0);
        }
    }
}

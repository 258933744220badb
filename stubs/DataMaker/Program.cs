// Stand-in for the asset bundles' build: writes each table the game loads (ClientHelper.LoadSource) as the
// protobuf List<T> bytes of a one-file bundle data/StreamingAssets/<Type>.assetbundle, the language pack as
// data/StreamingAssets/zh-CN.assetbundle, the tutorial's files (IntroRows), the empty prefab bundles, the hero models' blank clips, and the update check's address
// (data/Resources/config/updateurl.txt: the file:// address of data/update/ in the folder written to).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace DataMaker
{
    public static class Program
    {
        public const string LANGUAGE = "zh-CN";

        /// <summary>
        /// The prefab bundles the start-up and the main scene open that have no prefab file in data/StreamingAssets/&lt;name&gt;/
        /// (UIAssetbundlePreloader's legend maps and open-server menu, the battle scene "map2", and the hero models' parts,
        /// skeletons and clips). Art is not written: each is an empty bundle, whose assets are blank placeholders.
        /// </summary>
        static readonly string[] PREFAB_BUNDLES =
        {
            "OpenServerPrefab", "map2",
            "CharacterElementDatabase",
            "guanyu_characterbase", "guanyu_animClips", "zhangliao_characterbase", "zhangliao_animClips",
            "soldier_characterbase", "soldier_animClips",
        };

        /// <summary>
        /// The hero models' clips: each animation a model names in heroModelConfig1 is the asset "&lt;animName&gt;S" of the
        /// bundle "&lt;modelName&gt;_animClips", an AnimClipHolder (CharacterAnimClipsManager), written as a ScriptableObject
        /// file whose clip is blank.
        /// </summary>
        static void WriteAnimClips(string bundles)
        {
            string config = Path.Combine(bundles, "heroModelConfig1", "heroModelConfig1.xml");
            if (!File.Exists(config))
            {
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(config);
            foreach (XmlElement model in doc.SelectNodes("//heroModel"))
            {
                string bundle = Path.Combine(bundles, model.GetAttribute("modelName") + "_animClips.assetbundle");
                Directory.CreateDirectory(bundle);
                foreach (XmlElement resource in model.SelectNodes("resource"))
                {
                    foreach (string anim in resource.GetAttribute("animName").Split(';'))
                    {
                        File.WriteAllText(Path.Combine(bundle, anim + "S.asset"), "modelFactory.AnimClipHolder");
                    }
                }
            }
        }

        public static int Main(string[] args)
        {
            string data = args.Length > 0 ? args[0] : Path.Combine(RepoDir(), "data");
            string bundles = Path.Combine(data, "StreamingAssets");
            Directory.CreateDirectory(bundles);

            // The 20 tables of ClientHelper.ReloadSource.
            Write(bundles, ActivityRows.SpecialActivities());
            Write(bundles, CampaignRows.Battles());
            Write(bundles, HeroRows.Bullets());
            Write(bundles, CampaignRows.Campaigns());
            Write(bundles, HeroRows.Formations());
            Write(bundles, ItemRows.Gachas());
            Write(bundles, HeroRows.Heroes());
            Write(bundles, ItemRows.ItemDropGroups());
            Write(bundles, ItemRows.Items());
            Write(bundles, HeroRows.Mobs());
            Write(bundles, ActivityRows.Quests());
            Write(bundles, ActivityRows.Rewards());
            Write(bundles, ItemRows.Shops());
            Write(bundles, HeroRows.Skills());
            Write(bundles, HeroRows.HeroForgeGroups());
            Write(bundles, CampaignRows.LegendCampaigns());
            Write(bundles, CampaignRows.Legends());
            Write(bundles, HeroRows.Buffs());
            Write(bundles, ActivityRows.Deblocks());
            Write(bundles, CampaignRows.Towers());

            File.WriteAllBytes(Path.Combine(bundles, LANGUAGE + ".assetbundle"),
                SerializationHelper.Serialize<LanguagePack>(LanguageRows.Pack()));
            IntroRows.Write(bundles);

            foreach (string name in PREFAB_BUNDLES)
            {
                Directory.CreateDirectory(Path.Combine(bundles, name + ".assetbundle"));
            }
            WriteAnimClips(bundles);

            // GameIniter reads the update check's address through Resources.Load("config/updateurl").
            string config = Path.Combine(data, "Resources", "config");
            Directory.CreateDirectory(config);
            string update = Path.GetFullPath(Path.Combine(data, "update")).Replace('\\', '/');
            File.WriteAllText(Path.Combine(config, "updateurl.txt"), "file://" + (update.StartsWith("/") ? "" : "/") + update + "/");

            Console.WriteLine("DataMaker: wrote the tables and the language pack into " + Path.GetFullPath(data));
            return 0;
        }

        static void Write<T>(string dir, List<T> rows) where T : ISource
        {
            File.WriteAllBytes(Path.Combine(dir, typeof(T).Name + ".assetbundle"), SerializationHelper.Serialize<List<T>>(rows));
        }

        /// <summary>
        /// The repo's folder, from where this file lies (stubs/DataMaker/Program.cs).
        /// </summary>
        static string RepoDir([CallerFilePath] string file = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));
        }

        /// <summary>
        /// The rows of a TextList: tag, text, tag, text...
        /// </summary>
        public static List<TagText> Texts(params string[] tagsAndTexts)
        {
            List<TagText> list = new List<TagText>();
            for (int i = 0; i + 1 < tagsAndTexts.Length; i += 2)
            {
                list.Add(new TagText { Tag = tagsAndTexts[i], Text = tagsAndTexts[i + 1] });
            }
            return list;
        }
    }
}

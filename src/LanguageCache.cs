/*
 * Holds the current language pack and looks up translated text by tag. Reload replaces the pack
 * from serialized bytes and then runs Translate over nine game source types. Until a pack is
 * loaded, Has returns false and Get returns the tag itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using CYMEZO.Game;
using CYMEZO.Client;
using DrasaNia.Framework;
using chameleon;
using COTK;
using COTK.Game;
using COTK.Models;
using COTK.Controllers;

public static class LanguageCache
{
    private static LanguagePack CurrentPack;

    public static bool Reload(byte[] data)
    {
        CurrentPack = SerializationHelper.Deserialize<LanguagePack>(data);
        LanguageCache.Translate<CYMEZO.Game.ActivitySource>();
        LanguageCache.Translate<CYMEZO.Game.CampaignSource>();
        LanguageCache.Translate<CYMEZO.Game.FormationSource>();
        LanguageCache.Translate<CYMEZO.Game.HeroSource>();
        LanguageCache.Translate<CYMEZO.Game.ItemSource>();
        LanguageCache.Translate<CYMEZO.Game.MobSource>();
        LanguageCache.Translate<CYMEZO.Game.QuestSource>();
        LanguageCache.Translate<CYMEZO.Game.SkillSource>();
        LanguageCache.Translate<CYMEZO.Game.SpecialActivitySource>();
        // Returns true whenever deserialization does not throw.
        return true;
    }

    public static void Translate<T>()
        where T : ISource, ILanguage, new()
    {
        var doActionList = SourceCache<T>.GetSourceList();
        // Translations are looked up by the source type's simple name, such as "HeroSource".
        var foundList = CurrentPack.SourceTranslationTable.Get<string, List<Translation>>(typeof(T).Name);
    }

    public static List<TagText> GetKeySet()
    {
        // There is no null check here, so this needs a prior Reload; the pack's own list is
        // returned, not a copy.
        return CurrentPack.GlobalTextList;
    }

    public static bool Has(string tag)
    {
        if (CurrentPack == null)
        {
            return false;
        }

        return CurrentPack.GlobalTextList.Has<TagText>(u => u.Tag.Equals(tag));
    }

    public static string Get(string tag)
    {
        var result = tag;
        if (CurrentPack == null)
        {
            return result;
        }

        // When tags repeat, the first entry wins; tags are compared case-sensitively.
        var codeMessage = CurrentPack.GlobalTextList.FirstOrDefault<TagText>(u => u.Tag.Equals(tag));
        if (codeMessage != null)
        {
            result = codeMessage.Text;
        }

        // Turns each two-character backslash-n sequence into a newline, including in an unmatched
        // tag that is returned as is, so a text of a, backslash, n, b comes back as two lines.
        result = result.Replace("\\n", "\n");
        return result;
    }
}

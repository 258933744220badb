/*
 * Decides campaign chapter star rewards and checks hero lineups against campaign rules. The
 * history-based GetCampaignChapterReward gathers the player's stage histories for one chapter
 * (Normal) or a whole category (Elite). Only when a last-in-chapter stage is among them and every
 * gathered stage has three stars does it hand off to the source-only overload, which looks the
 * reward up in the cached RewardSource list. Filter tests each rule against the whole hero list
 * and collects the rules that pass; Validate calls Filter and reports whether every rule passed.
 */
using System.Collections.Generic;
using System.Linq;
using DrasaNia.Framework;
using UnityEngine;

namespace CYMEZO.Game {

  public static class CampaignHelper {

    /// <summary>
    /// Returns null unless the gathered histories include one marked IsLastInChapter and none has a
    /// StarLevel other than 3. An empty selection fails the first test, so a chapter with no
    /// history gets no reward. Types other than Normal and Elite also give null.
    /// </summary>
    public static RewardSource GetCampaignChapterReward(this List<CampaignHistory> campaignHistoryList, CampaignSource campaignSource) {
      switch (campaignSource.Type) {
        case CampaignType.Normal:
          // Normal chapters match on category, chapter and type, so stages of other chapters in
          // the same category are not counted.
          var chs = campaignHistoryList.FindAll(ch => ch.Data.CategoryID == campaignSource.CategoryID && ch.Data.ChapterID == campaignSource.ChapterID && ch.Data.Type == CampaignType.Normal);
          if (chs.Has(c => c.Data.IsLastInChapter) && !chs.Has(c => c.StarLevel != 3))
            return GetCampaignChapterReward(campaignSource);
          else
            return null;
        case CampaignType.Elite:
          // Elite ignores ChapterID, so all Elite histories of the category must be at three
          // stars; this matches the category-only key used by the lookup below.
          var chs2 = campaignHistoryList.FindAll(ch => ch.Data.CategoryID == campaignSource.CategoryID && ch.Data.Type == CampaignType.Elite);
          if (chs2.Has(c => c.Data.IsLastInChapter) && !chs2.Has(c => c.StarLevel != 3))
            return GetCampaignChapterReward(campaignSource);
          else
            return null;
      }
      return null;
    }

    /// <summary>
    /// Does not check progress; it returns the first cached reward of the matching star-reward type
    /// whose CompareValue equals the key, or null.
    /// </summary>
    public static RewardSource GetCampaignChapterReward(CampaignSource campaignSource) {
      switch (campaignSource.Type) {
        case CampaignType.Normal:
          // The Normal key packs category and chapter together: category 2, chapter 5 gives
          // 2*100+5 = 205. The key stays unique only while ChapterID is below 100.
          return SourceCache<RewardSource>.GetSourceList().FirstOrDefault(r => r.Type == RewardType.NormalCampaignStarReward && r.CompareValue == campaignSource.CategoryID * 100 + campaignSource.ChapterID);
        case CampaignType.Elite:
          return SourceCache<RewardSource>.GetSourceList().FirstOrDefault(r => r.Type == RewardType.EliteCampaignStarReward && r.CompareValue == campaignSource.CategoryID);
      }
      return null;
    }

    /// <summary>
    /// Each rule is tested against the whole heroList. A passing rule goes into matchedRules, and
    /// any failing rule clears matched. When all rules pass, the input list itself is returned;
    /// otherwise the result holds only heroes picked by passing IncName rules, and it may be empty.
    /// Rule types the switch does not handle leave rmatch true and so count as passed.
    /// </summary>
    public static List<Hero> Filter(this List<CampaignRule> ruleList, List<Hero> heroList, out List<CampaignRule> matchedRules) {
      List<Hero> matchedHeroes = new List<Hero>();
      var matched = true;
      matchedRules = new List<CampaignRule>();
      foreach (var rule in ruleList) {
        var rmatch = true;
        switch (rule.Type) {
          // All* rules fail on the first hero that differs, so an empty heroList passes them.
          // AtLeastOne* rules fail on an empty list.
          case CampaignRuleType.AllFemale:
            if (heroList.Has(h => h.Mob.Gender != Gender.Female))
              rmatch = false;
            break;
          case CampaignRuleType.AllMale:
            if (heroList.Has(h => h.Mob.Gender != Gender.Male))
              rmatch = false;
            break;
          case CampaignRuleType.AllShu:
            if (heroList.Has(h => h.Data.FactionType != FactionType.Shu))
              rmatch = false;
            break;
          case CampaignRuleType.AllWei:
            if (heroList.Has(h => h.Data.FactionType != FactionType.Wei))
              rmatch = false;
            break;
          case CampaignRuleType.AllWu:
            if (heroList.Has(h => h.Data.FactionType != FactionType.Wu))
              rmatch = false;
            break;
          case CampaignRuleType.AllQun:
            if (heroList.Has(h => h.Data.FactionType != FactionType.Qun))
              rmatch = false;
            break;
          case CampaignRuleType.Number:
            var number = heroList.Count;
            // The count is compared as text with the rule's Value, so three heroes pass only when
            // Value is exactly "3".
            if (number.ToString() != rule.Value)
              rmatch = false;
            break;
          case CampaignRuleType.IncName:
            if (!heroList.Has(h => h.Data.Name == rule.Value)) {
              rmatch = false;
            } else {
              // Only the first hero with that name is recorded, and it is added again if another
              // IncName rule names it too.
              var m = heroList.Find(h => h.Data.Name == rule.Value);
              if (m != null)
                matchedHeroes.Add(m);
            }
            break;
          case CampaignRuleType.ExcName:
            if (heroList.Has(h => h.Data.Name == rule.Value))
              rmatch = false;
            break;
          case CampaignRuleType.StarGreaterThan:
            // The GreaterThan and LessThan bounds are inclusive. With Value "4", StarGreaterThan
            // fails only for heroes below 4 stars, so a 4-star hero passes.
            var starLevel = rule.Value.ToInt();
            if (heroList.Has(h => h.Data.StarLevel < starLevel))
              rmatch = false;
            break;
          case CampaignRuleType.StarLessThan:
            var starLevel2 = rule.Value.ToInt();
            if (heroList.Has(h => h.Data.StarLevel > starLevel2))
              rmatch = false;
            break;
          case CampaignRuleType.StarEqualTo:
            var starLevel3 = rule.Value.ToInt();
            if (heroList.Has(h => h.Data.StarLevel != starLevel3))
              rmatch = false;
            break;
          // The Rank and Level rules follow the same inclusive pattern but read Rank and Level
          // from the hero itself, not from Data.
          case CampaignRuleType.RankGreaterThan:
            var rank = rule.Value.ToInt();
            if (heroList.Has(h => h.Rank < rank))
              rmatch = false;
            break;
          case CampaignRuleType.RankLessThan:
            var rank2 = rule.Value.ToInt();
            if (heroList.Has(h => h.Rank > rank2))
              rmatch = false;
            break;
          case CampaignRuleType.RankEqualTo:
            var rank3 = rule.Value.ToInt();
            if (heroList.Has(h => h.Rank != rank3))
              rmatch = false;
            break;
          case CampaignRuleType.AllStr:
            if (heroList.Has(h => h.Mob.PrimeType != PrimeType.Strength))
              rmatch = false;
            break;
          case CampaignRuleType.AllAgi:
            if (heroList.Has(h => h.Mob.PrimeType != PrimeType.Agility))
              rmatch = false;
            break;
          case CampaignRuleType.AllInt:
            if (heroList.Has(h => h.Mob.PrimeType != PrimeType.Intelligence))
              rmatch = false;
            break;
          case CampaignRuleType.LevelGreaterThan:
            var level = rule.Value.ToInt();
            if (heroList.Has(h => h.Level < level))
              rmatch = false;
            break;
          case CampaignRuleType.LevelLessThan:
            var level2 = rule.Value.ToInt();
            if (heroList.Has(h => h.Level > level2))
              rmatch = false;
            break;
          case CampaignRuleType.LevelEqualTo:
            var level3 = rule.Value.ToInt();
            if (heroList.Has(h => h.Level != level3))
              rmatch = false;
            break;
          case CampaignRuleType.AtLeastOneFemale:
            if (!heroList.Has(h => h.Mob.Gender == Gender.Female))
              rmatch = false;
            break;
          case CampaignRuleType.AtLeastOneMale:
            if (!heroList.Has(h => h.Mob.Gender == Gender.Male))
              rmatch = false;
            break;
          // No* rules fail as soon as any hero has the named faction.
          case CampaignRuleType.NoShu:
            if (heroList.Has(h => h.Data.FactionType == FactionType.Shu))
              rmatch = false;
            break;
          case CampaignRuleType.NoWei:
            if (heroList.Has(h => h.Data.FactionType == FactionType.Wei))
              rmatch = false;
            break;
          case CampaignRuleType.NoWu:
            if (heroList.Has(h => h.Data.FactionType == FactionType.Wu))
              rmatch = false;
            break;
          case CampaignRuleType.NoQun:
            if (heroList.Has(h => h.Data.FactionType == FactionType.Qun))
              rmatch = false;
            break;
          case CampaignRuleType.NoHan:
            if (heroList.Has(h => h.Data.FactionType == FactionType.Han))
              rmatch = false;
            break;
          case CampaignRuleType.AtLeastOneStr:
            if (!heroList.Has(h => h.Mob.PrimeType == PrimeType.Strength))
              rmatch = false;
            break;
          case CampaignRuleType.AtLeastOneAgi:
            if (!heroList.Has(h => h.Mob.PrimeType == PrimeType.Agility))
              rmatch = false;
            break;
          case CampaignRuleType.AtLeastOneInt:
            if (!heroList.Has(h => h.Mob.PrimeType == PrimeType.Intelligence))
              rmatch = false;
            break;
        }
        // A failed rule is left out of matchedRules, which is the list Validate counts.
        if (rmatch)
          matchedRules.Add(rule);
        else
          matched = false;
      }

      if (matched)
        return heroList;
      else
        return matchedHeroes;

    }

    /// <summary>
    /// Passes only when Filter placed every rule in matchedRules; the heroes Filter returns are not
    /// used. An empty rule list always validates, since 0 equals 0.
    /// </summary>
    public static bool Validate(this List<CampaignRule> ruleList, List<Hero> heroList) {
      List<CampaignRule> matchedRules;
      var matchedHeroes = ruleList.Filter(heroList, out matchedRules);
      return matchedRules != null && matchedRules.Count == ruleList.Count;
    }

  }

}

/*
 * Turns a campaign rule into display text by looking up a localized string keyed on the rule's
 * numeric type. GetDescription sorts each rule type into one of two groups: one returns the text
 * as stored, the other fills the rule's Value into that text. Types in neither group yield an
 * empty string.
 */
using System;
using CYMEZO.Game;

namespace COTK.Utils
{
	public static class RuleHelper
	{
		
		public static readonly string PREFIX = "RULE";
		
		/// <summary>
		/// The key is PREFIX plus the enum's integer value, so a type whose value is 3 reads the
		/// entry RULE3, returned unchanged.
		/// </summary>
		private static string GetPlaneText(this CampaignRule rule){
			return LanguageCache.Get(PREFIX + (int)rule.Type);
		}
		
		private static string GetFormattedText(this CampaignRule rule){
			
			// Uses the same key as GetPlaneText, but the entry is treated as a format string with
			// rule.Value as argument {0}. For example, a rule with Value 30 puts 30 into that
			// slot.
			return string.Format(LanguageCache.Get(PREFIX + (int)rule.Type), rule.Value);
		}
		
		public static string GetDescription(this CampaignRule rule){
			 
			switch(rule.Type){
				
				//PLAIN TEXT
				case CampaignRuleType.AllFemale:
				case CampaignRuleType.AllMale:
				case CampaignRuleType.AllShu:
				case CampaignRuleType.AllWei:
				case CampaignRuleType.AllWu:
				case CampaignRuleType.AllQun:
				case CampaignRuleType.AllStr:
				case CampaignRuleType.AllAgi:
				case CampaignRuleType.AllInt:
				case CampaignRuleType.AtLeastOneFemale:
				case CampaignRuleType.AtLeastOneMale:
				case CampaignRuleType.NoShu: 
				case CampaignRuleType.NoWei:
				case CampaignRuleType.NoWu: 
				case CampaignRuleType.NoQun: 
				case CampaignRuleType.NoHan:
				case CampaignRuleType.AtLeastOneStr:
				case CampaignRuleType.AtLeastOneAgi:
				case CampaignRuleType.AtLeastOneInt:
					return GetPlaneText(rule);
					
				//requires formatting.
				case CampaignRuleType.Number:
				case CampaignRuleType.IncName:
				case CampaignRuleType.ExcName:
				case CampaignRuleType.StarGreaterThan:
				case CampaignRuleType.StarLessThan:
				case CampaignRuleType.StarEqualTo:
				case CampaignRuleType.RankGreaterThan:
				case CampaignRuleType.RankLessThan:
				case CampaignRuleType.RankEqualTo:
				case CampaignRuleType.LevelGreaterThan:
				case CampaignRuleType.LevelLessThan:
				case CampaignRuleType.LevelEqualTo:
				return GetFormattedText(rule);
				
				default:
					return string.Empty;
			}
			
		}
		
		
		
		
		
	}
}

/*
 * Looks up campaign configuration entries from SourceCache<CampaignSource> by type, battle ID or
 * dash-separated prefix such as "scene-chapter-point", and matches them against the local gamer's
 * CampaignHistoryList to work out progress, unlock state and stars. A campaign counts as open when
 * every ID in its RequireCampaignList has a history with WinTimes above zero. Each method copies
 * the cached source list into a new List before filtering, and there is no shared state between
 * calls. Chapter matching splits Prefix on '-' and compares only the first two segments.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DrasaNia.Framework;
using CYMEZO.Game;

public static class CampaignHelper
{
	/// <summary>
	/// Keeps the cached source order, so callers that take index 0 get the first entry of this type
	/// in the cache.
	/// </summary>
	public static List<CampaignSource> GetCampaignSource(CampaignType type){
		List<CampaignSource> cglist = (new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList()));
		return cglist.FindAll (cs => cs.Type == type);
	}
		
	private static int Compare(CampaignHistory arg1, CampaignHistory arg2) {
		return arg1.CampaignID.CompareTo(arg2.CampaignID);
	}
	
	private static int CompareDescending(CampaignHistory arg1, CampaignHistory arg2) {
		return arg2.CampaignID.CompareTo(arg1.CampaignID);
	}
	
	/// <summary>
	/// Finds the Normal campaign to show as current: the first Normal source when nothing is
	/// played, otherwise the highest played ID, or the campaign it unlocks once won. Returns null
	/// if there are no Normal sources at all.
	/// </summary>
	public static CampaignHistory GetCampaignLast(this LocalGamer gamer) {
		
		
		List<CampaignHistory> chlist = gamer.CampaignHistoryList.FindAll (c => c.Data.Type == CampaignType.Normal);

		CampaignHistory ch = null;
		
		if (chlist.Count <= 0) {
			List<CampaignSource> cglist = GetCampaignSource(CampaignType.Normal);
							
			if(cglist != null && cglist.Count>0)
			{
				ch = new CampaignHistory ();
				ch.CampaignID = cglist [0].CampaignID;
			}
		} else {
			// Sorting by descending ID puts the highest played campaign first, e.g. histories 101
			// and 102 give 102.
			Comparison<CampaignHistory> comparer = new Comparison<CampaignHistory>(CompareDescending);
			chlist.Sort(comparer);
			
			ch = chlist.First();
			// Once that campaign is won, its successor is the source listing it as a requirement;
			// with 102 won and 103 requiring 102, a fresh history for 103 is returned. If no
			// source requires it, the won history itself is returned.
			if (ch.WinTimes > 0) {
				CampaignSource chSource = GetCampaignSource (CampaignType.Normal).Find (h => h.RequireCampaignList.Contains (ch.CampaignID));
				if (chSource != null) {
					ch = new CampaignHistory ();
					ch.CampaignID = chSource.CampaignID;
				}
			}
		}
		return ch;
	}
	
	public static CampaignHistory GetCampaignHistoryByCampaignID(this LocalGamer gamer,int campaignID){
		CampaignHistory ch = gamer.CampaignHistoryList.Find (c => c.CampaignID == campaignID);
		
		return ch;
	}
	
	public static CampaignHistory GetCampaignHistory(this LocalGamer gamer,int battleID){
		
		List<CampaignSource> cglist = (new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList()));
		// Only the first source with a matching BattleID is used; null is returned when no source
		// or no history matches.
		CampaignSource campSrc = cglist.FirstOrDefault(s => s.BattleID == battleID);

		if (campSrc != null) {

			CampaignHistory ch = gamer.CampaignHistoryList.Find (c => c.CampaignID == campSrc.CampaignID);
			
			return ch;
		} else {
			return null;
		}
	}
	
	public static CampaignSource GetCampaignSourceByBattleID(this LocalGamer gamer,int battleID){
		List<CampaignSource> cglist = (new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList()));
		return cglist.FirstOrDefault(s => s.BattleID == battleID);
	}

	/// <summary>
	/// Returns the histories of a chapter, adding a blank history for each unplayed campaign whose
	/// requirements are all won, sorted by descending campaign ID; locked campaigns are left out.
	/// </summary>
	public static List<CampaignHistory> GetCampaignHistory(this LocalGamer gamer,int scene,int chapter,CampaignType type){
		string prefix = scene+"-"+chapter;
		List<CampaignSource> cglist = (new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList()));
		cglist = cglist.FindAll (c=>c.Type==type);
		List<CampaignSource> cgFlist = new List<CampaignSource>();
		foreach(CampaignSource cg in cglist){
			string[] prefixs = cg.Prefix.Split('-');	
			// Prefix "3-2-5" rebuilds as "3-2" and matches chapter 2 of scene 3, while "3-20-1"
			// gives "3-20" and does not; prefixes without a dash are skipped.
			if(prefixs.Length>1 && prefix.Equals(prefixs[0]+"-"+prefixs[1])){
				cgFlist.Add(cg);
			}
		}
		
		List<CampaignHistory> retChList = new List<CampaignHistory>();
		foreach (CampaignSource cs in cgFlist) {
				// Copies the loop variable into a local that the Find lambda captures.
				var cs1 = cs; 
				CampaignHistory ch = gamer.CampaignHistoryList.Find(c=>c.CampaignID == cs1.CampaignID);
				if(ch != null)
					retChList.Add(ch);
				else
				{
					List<int> requireCampaingID = cs.RequireCampaignList;
					// An empty RequireCampaignList leaves isOpen true, so campaigns with no
					// requirements are always included.
					bool isOpen = true;
					foreach(int cID in requireCampaingID){
						CampaignHistory chtemp = gamer.CampaignHistoryList.Find(c=>c.CampaignID == cID && c.WinTimes>0);
						if(chtemp==null)
						{
							isOpen = false;
							break;
						}
					}	
					if(isOpen)
					{
						CampaignHistory chtemp = new CampaignHistory();
						chtemp.CampaignID = cs.CampaignID;
						retChList.Add(chtemp);
					}
				}
				
		}
		if(retChList.Count>0)
		{
			Comparison<CampaignHistory> comparer = new Comparison<CampaignHistory>(CompareDescending);
			retChList.Sort(comparer);
		}
		return retChList;
	}
	
	public static CampaignSource GetCampaignSourceByPrefix(string prefix,CampaignType type){
		List<CampaignSource> cSrc = new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList());
		CampaignSource cgSrc = cSrc.Find(cs=>cs.Type==type && cs.Prefix.Equals(prefix));
		return cgSrc;
	}
		
	public static List<CampaignSource> GetCampaignSourceByChapter(int scene,int chapter,CampaignType type)
	{
		string prefix = scene+"-"+chapter;
		List<CampaignSource> cSrc = new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList());
		cSrc = cSrc.FindAll(c=>c.Type==type);
		List<CampaignSource> cgFlist = new List<CampaignSource>();
		foreach(CampaignSource cg in cSrc){
			string[] prefixs = cg.Prefix.Split('-');	
			if(prefixs.Length>1 && prefix.Equals(prefixs[0]+"-"+prefixs[1])){
				cgFlist.Add(cg);
			}
		}
		return cgFlist;
	}
	
	public static List<CampaignSource> GetCampaignSourceByChapterInScene(int scene,CampaignType type)
	{
		// Compares only the first segment, so scene 3 matches "3-2-5" but not "30-1-1"; Split
		// always returns at least one element, so no length check is needed.
		string prefix = scene+"";
		List<CampaignSource> cSrc = new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList());
		cSrc = cSrc.FindAll(c=>c.Type==type);
		List<CampaignSource> cgFlist = new List<CampaignSource>();
		foreach(CampaignSource cg in cSrc){
			string[] prefixs = cg.Prefix.Split('-');	
			if(prefix.Equals(prefixs[0])){
				cgFlist.Add(cg);
			}
		}
		return cgFlist;
	}
	
	/// <summary>
	/// Sums StarLevel over the given sources using LocalCache.Gamer; unplayed sources add nothing,
	/// and an empty list gives 0.
	/// </summary>
	public static int GetCampaignStarByCampaignSource(List<CampaignSource> srcList){
		int starsSrcNum = 0;
		foreach(CampaignSource cSrc in srcList)
		{
			CampaignHistory cs = LocalCache.Gamer.GetCampaignHistoryByCampaignID(cSrc.CampaignID);
			if(cs!=null)//如果已经打过，存在缓存数据里面，统计星星
			{
				starsSrcNum += cs.StarLevel;
			}
		}	
		return starsSrcNum;
	}
	
	/// <summary>
	/// Maps a star count to 0-3 display stars: one for any stars, one for reaching half of
	/// totalStar (integer division), one for reaching the total. With totalStar 9 the half mark is
	/// 4, so 4 stars show 2 and 9 show 3.
	/// </summary>
	public static int GetCampaignShowStarByStarNum(int starSrcNum,int totalStar)
	{
		int showStarNum = 0;
		if (starSrcNum > 0) {
			showStarNum ++;
		}
		if (starSrcNum >= totalStar / 2) {
			showStarNum ++;
		}
		if (starSrcNum >=totalStar ) {
			showStarNum ++;
		}
		return showStarNum;
	}
	
	/// <summary>
	/// Returns RequireLevel of the first source in the chapter, in cache order, or 100 when none
	/// match.
	/// </summary>
	public static int GetCampaignRequireLevelByChapter(int scene,int chapter,CampaignType type)
	{
		string prefix = scene+"-"+chapter;
		List<CampaignSource> cSrc = new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList());
		cSrc = cSrc.FindAll(c=>c.Type==type);
		List<CampaignSource> cgFlist = new List<CampaignSource>();
		foreach(CampaignSource cg in cSrc){
			string[] prefixs = cg.Prefix.Split('-');	
			if(prefixs.Length>1 && prefix.Equals(prefixs[0]+"-"+prefixs[1])){
				return cg.RequireLevel;
			}
		}
		return 100;
	}
	
	public static bool CheckCampaignCanOpen(int scene,int chapter,CampaignType type)
	{
		string prefix = scene+"-"+chapter;
		List<CampaignSource> cSrc = new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList());
		cSrc = cSrc.FindAll(c=>c.Type==type);
		List<CampaignSource> cgFlist = new List<CampaignSource>();
		foreach(CampaignSource cg in cSrc){
			string[] prefixs = cg.Prefix.Split('-');	
			if(prefixs.Length>1 && prefix.Equals(prefixs[0]+"-"+prefixs[1])){
				// The Has test runs first, and && skips the Find when it fails, so WinTimes is
				// read only for a history that passed that test. Any one matching source being
				// open makes the chapter open.
				if(cg.RequireCampaignList.TrueForAll(c=>CollectionHelper.Has(LocalCache.Gamer.CampaignHistoryList,ch => ch.CampaignID == c) && LocalCache.Gamer.CampaignHistoryList.Find(ch => ch.CampaignID == c).WinTimes>0))
					return true;
			}
		}
		return false;
	}
	
	public static bool CheckCampaignBattleCanOpen(int scene,int chapter,int point,CampaignType type)
	{
		// Needs an exact match on the full three-part prefix and type; with no match the battle is
		// treated as closed.
		string prefix = scene+"-"+chapter+"-"+point;
		List<CampaignSource> cSrc = new List<CampaignSource>(SourceCache<CampaignSource>.GetSourceList());
		CampaignSource bSrc = cSrc.Find(c=>c.Prefix.Equals(prefix) && c.Type==type);
		if(bSrc==null)
			return false;
		
		if(bSrc.RequireCampaignList.TrueForAll(c=>CollectionHelper.Has(LocalCache.Gamer.CampaignHistoryList,ch => ch.CampaignID == c) && LocalCache.Gamer.CampaignHistoryList.Find(ch => ch.CampaignID == c).WinTimes>0))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Takes the last wave of the battle and the spawn in that wave's group flagged IsBoss,
	/// converts its unit ID into a HeroContainer and records it in mobID. Returns null when the
	/// battle is missing, has no waves or has no boss spawn.
	/// </summary>
	public static model.hero.HeroContainer getBattleBoss(int battleID)
	{
		model.hero.HeroContainer hc = null;
		BattleSource battle = SourceCache<BattleSource>.GetSource (battleID);
		if(battle!=null && battle.WaveList.Count>0)
		{
			BattleWave bWave = battle.WaveList[(battle.WaveList.Count-1)];
			BattleSpawn bSpawn = battle.SpawnList.Find(b => b.Group == bWave.Group && b.IsBoss);
			
			if(bSpawn != null)
			{		
				int mobID = COTK.Helpers.SpawnHelper.GetUnitData(bSpawn).ID;
				hc = utils.HeroUtils.convertToHeroContainer(mobID);
				hc.mobID = mobID;
			}
			
		}
		return hc;
	}
}

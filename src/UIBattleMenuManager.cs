/*
 * Drives the campaign map screen. open or reopen loads the menu panel and map list prefabs, and
 * their instantiate callbacks wire up arrows, page dots and click handlers. After onOpenCompleted
 * stamps a frame, Update waits for a later frame, rebuilds chapter state from campaign history,
 * sets dots and arrows, then uses Invoke to run CheckOpenlist 0.1 s later to act on a requested
 * chapter string. Clicks and that string lead to openBattleList, which opens the chapter popup.
 * listObjs, maxPage and the effect objects are shared state that hide and destory release.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CYMEZO.Game;
using ui;
using model;
using utils;
using OBRONEX.IntroSystem;
using COTK.IntroImpl;

public class UIBattleMenuManager : NUIManager {
    protected const string UI_PREFAB="UIBattleMenuPanel";
    protected const string LIST_PREFAB="UIBattleMenuMap";
	protected const string BG_PREFAB = "UIFullBG";
	
	protected GameObject window = null;
	protected UIBattleMenu menu = null;
	
	protected GameObject menuList = null;
	protected UIBattleMenuList mapList = null;
	
	protected PopBattleChapterListManager chapterList;
	
    protected UIRefrence itemlist;
	
    protected GameObject windowBG = null;
	
	protected int currentBattleFieldIndex = 0;
	
    protected int loadBgCount = 0;
	
	/// <summary>
	/// Pending target read by CheckOpenlist: "3" centers chapter 3, "2-e" or "2-4-e" points at
	/// elite content, "2-3-1" opens a normal battle list; it is cleared after use on most paths.
	/// </summary>
	private string chapter = string.Empty;
	/// <summary>
	/// Chapter number of the last list opened by openBattleList; initBattlelist recenters on it
	/// when no target is pending.
	/// </summary>
	private string retChapter = string.Empty;
	
	/// <summary>
	/// -1 means no setup is pending; onOpenCompleted stores the current frame so Update runs setup
	/// on a later frame.
	/// </summary>
	private int frameCount = -1;
	private int mainframeCount = -1;
	
	private CampaignHistory campaign;
	/// <summary>
	/// Campaign node objects keyed "chapter-campaign" with 1-based numbers, e.g. "2-3"; filled by
	/// initBattlelist and used to parent the city effects.
	/// </summary>
	Dictionary<string, GameObject> listObjs = new Dictionary<string, GameObject>();
	
	GameObject battleEfx = null;
    GameObject HintIcon = null;
	/// <summary>
	/// Zero-based index of the last chapter with a node that has any history; chapters after it are
	/// hidden.
	/// </summary>
	int maxPage;
	
	GameObject fireEfx = null;
	string nextCity = string.Empty;
	string exCity = string.Empty;
	
	/// <summary>
	/// Chapter numbers, as strings, with an elite campaign open at the player's level;
	/// checkIntroduction fires the hero battle intro for them.
	/// </summary>
	List<string> HasHeroBattleList = new List<string>();
	
	/// <summary>
	/// When given, arg must be a list of at least two items: the chapter string to jump to and the
	/// background object passed on to the chapter popup; null entries keep the current values.
	/// </summary>
	public override void open(System.Object arg){

		if(arg!=null)
		{
			List<System.Object> argList = (List<System.Object>)arg;
			if(argList[0] != null){
				chapter = (string)argList[0];
			}
			
			if(argList[1]!=null)
			{
				windowBG = (GameObject)argList[1];
			}
		}

        ui.UIManager.getInstance().openUI(new string[]{UI_PREFAB, LIST_PREFAB}, onOpenCompleted, new ui.OnInstantiateOver[]{onInstantiated,onListInstantiated}, anchor, true);
        
    }
    
    /// <summary>
    /// Unlike hide, this clears listObjs, closes the chapter popup, restores the main camera and
    /// both menu bars, and destroys this object.
    /// </summary>
    public override void destory(System.Object arg)
	{
		listObjs.Clear();
		
        if(HintIcon!=null)
        {
            GameObject.Destroy(HintIcon);
        }
		if(fireEfx!=null)
		{
			GameObject.Destroy(fireEfx);
		}
		
		if(battleEfx!=null)
		{
			GameObject.Destroy(battleEfx);
		}
		
		if(chapterList!=null)
		{
			chapterList.close(null);
		}
		
        if (mapList != null)
        {
            mapList.close();
        }

        if (menu != null)
		{
            menu.close();
		}
		
        GameManager.getInstance().restoreMainCamera();
		CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
    	CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
		
		GameObject.Destroy(this.gameObject);
        
    }
    
    /// <summary>
    /// Destroys the effects and closes both panels, but only hides the chapter popup so reopen can
    /// bring it back; camera and bars are left as they are.
    /// </summary>
    public override void hide(System.Object arg)
	{
        if(HintIcon!=null)
        {
            GameObject.Destroy(HintIcon);
        }
		if(fireEfx!=null)
		{
			GameObject.Destroy(fireEfx);
		}
		if(battleEfx!=null)
		{
			GameObject.Destroy(battleEfx);
		}
		
		if(chapterList!=null)
		{
			chapterList.hide(null);
		}
		
        if (mapList != null)
        {
            mapList.close();
        }

        if (menu != null)
        {
            menu.close();
        }
	}
	
	 /// <summary>
	 /// Hides the bars again and reopens both prefabs with the same callbacks as open, so
	 /// onOpenCompleted rearms the frame-delayed setup in Update.
	 /// </summary>
	 public override void reopen(System.Object arg)
    {
		CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
    	CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
		
        ui.UIManager.getInstance().openUI(new string[] { UI_PREFAB, LIST_PREFAB }, onOpenCompleted, new ui.OnInstantiateOver[] { onInstantiated, onListInstantiated }, anchor, true);
		
		if(chapterList!=null)
		{
			chapterList.reopen(null);
		}
    }
	
    void onInstantiated(GameObject window)
    {
        this.window = window;

        if (this.window != null)
		{
			menu = this.window.GetComponent<UIBattleMenu>();
            menu.registLeftClick(onLeftClick);
            menu.registRightClick(onRightClick);
            menu.registActiveClick(onActiveClick);
            menu.registCloseClick(close);
            
            // Page dots start at zero and arrows hidden until initData and checkArrowShow run with
            // real chapter data.
            menu.updatePoint(0);
            
            menu.LeftArrow.SetActive(false);
            menu.RightArrow.SetActive(false);
        }
    }

    private void initData()
    {
        itemlist = menuList.GetComponent<UIRefrence>();
        if (menu != null)
        {
            
            // One dot per chapter up to maxPage, e.g. maxPage 2 gives 3 dots; onMoveOver keeps the
            // highlight and arrows in step after each scroll.
            menu.updatePoint(maxPage+1);
            menu.setPointHilight(mapList.grid.getCenterIndex());
            mapList.grid.onFinished = onMoveOver;
        }
    }
    
    void onOpenCompleted(GameObject go)
    {
        frameCount = Time.frameCount;
    }
    
	private void CheckOpenlist()
	{
		if(!chapter.Equals(string.Empty))
		{
            string[] broken = chapter.Split('-');
			bool isHint = true;
            // A single number such as "3" only centers that chapter (index 2) and checks the
            // intro.
            if (broken.Length == 1)
            {
				isHint = false;
				mapList.grid.CenterObjectByIndex(int.Parse(broken[0])-1);
				
				checkIntroduction(broken[0]);
                return;
            }
            int chapterid = int.Parse(broken[0]);
            string typename = broken[broken.Length - 1];
            // With three parts, e.g. "2-4-e", the elite list opens with the prefix as hint; with
            // two, e.g. "2-e", a hint ring goes on elite campaign 1 of chapter 2 instead, only
            // while no HintIcon exists.
            if (typename.Equals("e"))
            {
                int lastid=1;
                if (broken.Length > 2)
                {
                    lastid = int.Parse(broken[1]);
                }
				if(broken.Length>2)
				{
	                chapter = broken[0] + "-" + broken[1] + "-" + broken[2];
					openBattleList(chapter,isHint,CampaignType.Elite);
					
				}
                else if (HintIcon == null)
                {
					HintIcon = GameObject.Instantiate(Resources.Load("prefabs/HintRing")) as GameObject;
			        mapList.setCampignEliteHint(chapterid - 1, lastid - 1, HintIcon);
				}
				
				checkIntroduction(broken[0]);
				mapList.grid.CenterObjectByIndex(int.Parse(broken[0])-1);
				chapter = string.Empty;
            }
            else
            {
                List<CampaignHistory> historyList = CampaignHelper.GetCampaignHistory(LocalCache.Gamer, int.Parse(broken[0]), int.Parse(broken[1]), CampaignType.Normal);
				
				mapList.grid.CenterObjectByIndex(int.Parse(broken[0])-1);
				// With four or more parts the target becomes the player's latest campaign prefix.
				// If that is in a later chapter or campaign than the requested one, no list opens,
				// and a later campaign number plays the fire animation from the requested node to
				// the latest.
				if(broken.Length>=4)
				{
					CampaignHistory campaignLast = CampaignHelper.GetCampaignLast(LocalCache.Gamer);
					chapter = campaignLast.Data.Prefix;
					string[] lastBroken = chapter.Split('-');
					isHint = false;
					if(int.Parse(lastBroken[0])>int.Parse(broken[0])||int.Parse(lastBroken[1])>int.Parse(broken[1]))
					{
						if(int.Parse(lastBroken[1])>int.Parse(broken[1]))
						{
							
							doFireCityAni((broken[0]+"-"+broken[1]),(lastBroken[0]+"-"+lastBroken[1]));
						}
						checkIntroduction(broken[0]);
						chapter = string.Empty;
						return;
					}
					
				}
				
				
                // Reached with three parts, e.g. "2-3-1", opening that list with a hint, or with
                // four or more when the latest campaign is not further on, opening the latest one
                // without a hint.
                openBattleList(chapter,isHint);
                chapter = string.Empty;
            }
        }
		else
		{
			// With no target, the intro check uses the last unlocked chapter as a 1-based number,
			// maxPage+1.
			checkIntroduction((maxPage+1)+string.Empty);
		}
	}
	
	private void checkIntroduction(string scene)
	{
		
		if(HasHeroBattleList.Contains(scene))
		{
			GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_HASHEROBATTLE);
		}
	}
	
	/// <summary>
	/// Both effects are parented at the exCity node. The fire effect's DelayedDestroyController
	/// calls firecityOnDestory when it is destroyed, which moves the battle effect on to nextCity.
	/// Both keys must exist in listObjs.
	/// </summary>
	private void doFireCityAni(string exCity,string nextCity)
	{
		if(fireEfx==null)
		{
			fireEfx = GameObject.Instantiate(Resources.Load("FX/ui-cityfire")) as GameObject;
	        fireEfx.transform.parent = listObjs[exCity].transform;
	        fireEfx.transform.localPosition = Vector3.zero;
	        fireEfx.transform.localScale = Vector3.one;
			fireEfx.GetComponent<DelayedDestroyController>().SetOnDestory(this.firecityOnDestory);
		}
		
		
		if(battleEfx == null)
		{
	        battleEfx = GameObject.Instantiate(Resources.Load("FX/ui-dao")) as GameObject;
		}
		
		battleEfx.transform.parent = listObjs[exCity].transform;
        battleEfx.transform.localPosition = Vector3.zero;
        battleEfx.transform.localScale = Vector3.one;
		
		this.nextCity = nextCity;
		this.exCity = exCity;
	}
	
	private void firecityOnDestory()
	{
		// Skips when the list object no longer exists.
		if(menuList==null)
		{
			return;
		}
		if(battleEfx == null)
		{
	        battleEfx = GameObject.Instantiate(Resources.Load("FX/ui-dao")) as GameObject;
		}
		battleEfx.transform.parent = listObjs[nextCity].transform;
        battleEfx.transform.localPosition = Vector3.zero;
        battleEfx.transform.localScale = Vector3.one;
		
		
		// Offset of the old node from the new one in local positions; tweening from it to zero
		// over 0.5 s moves the effect onto nextCity's node, e.g. nodes at (100,0,0) and (300,0,0)
		// start it at (-200,0,0).
		Vector3 pos = listObjs[exCity].transform.localPosition-listObjs[nextCity].transform.localPosition;
		
		TweenPosition tp = battleEfx.GetComponent<TweenPosition>();
		if(tp==null)
		{
			tp = battleEfx.AddComponent<TweenPosition>();
		}
		
		tp.from = pos;
		tp.to = Vector3.zero;
		tp.duration = 0.50f;
		
		// Rewinding first lets a reused TweenPosition replay from the new start.
		tp.ResetToBeginning();
		tp.Play();
	}

    void onListInstantiated(GameObject window)
    {
        menuList = window;

        if (menuList!=null)
        {
			mapList = menuList.GetComponent<UIBattleMenuList>();
            mapList.registBattleClick(onBattleClick);
            mapList.registEliteClick(onEliteClick);
            
            // Until the frame-delayed initBattlelist runs, every campaign is greyed and its elite
            // marker hidden.
            loadBgCount = 0;
			initListVisable(false);
			
			GameManager.getInstance().pauseMainCamera();
			CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
    		CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
        }
    }
	
	/// <summary>
	/// Setup runs once per open, only when both prefabs have their components and on a frame after
	/// onOpenCompleted; resetting frameCount to -1 stops it from repeating.
	/// </summary>
	void Update()
	{
		if(menuList!=null&&menu!=null)
		{
			
			if(frameCount!=-1&&frameCount<Time.frameCount)
			{
				mainframeCount = Time.frameCount;
				initBattlelist();
				initData();
				checkArrowShow();
				
				Invoke("CheckOpenlist",0.1f);
				frameCount = -1;
			}
		}
	}
	
	private void initListVisable(bool visable)
	{
		UIRefrence root = menuList.GetComponent<UIRefrence>();
        for (int i = 0; i < root.objs.Length; i++)
        {
            GameObject obj = root.objs[i];
            UIRefrence objRefrence = obj.GetComponent<UIRefrence>();
            for(int j=0;j<objRefrence.objs.Length;j++)
            {
				
				// Greying happens only when hiding; passing true just shows elite markers and
				// leaves grey state unchanged.
				if(!visable)
				{
	                mapList.ChangeCampignGrey(i, j, true);
				}
				mapList.ShowCampignElite(i, j, visable);
            }
        }
	}
	
    void initBattlelist()
    {
        if (menuList != null)
        {
            listObjs.Clear();
            HasHeroBattleList.Clear();
            UIRefrence root = menuList.GetComponent<UIRefrence>();
            // i is the zero-based chapter under the list root and j the zero-based campaign node
            // in it; the helpers take the 1-based i+1 and j+1.
            for (int i=0;i<root.objs.Length;i++)
            {
                GameObject obj = root.objs[i];
                UIRefrence objRefrence = obj.GetComponent<UIRefrence>();
                for (int j = 0; j < objRefrence.objs.Length; j++)
                {
                    List<CampaignSource> campaignList = CampaignHelper.GetCampaignSourceByChapter(i+1, j+1, CampaignType.Normal);
                    mapList.setCampignPonitArg(i,j);
                    listObjs.Add((i + 1) + "-" + (j + 1), objRefrence.objs[j]);
                    // Only node j 0 is gated, on the level of campaign i+1-1-1; below that level
                    // the node stays grey, shows no elite and skips the history checks, so it
                    // cannot raise maxPage.
                    if(j==0)
					{
						string firstPrefix = (i+1)+"-"+(j+1)+"-"+(1);
						CampaignSource campaign = campaignList.Find(s => s.Prefix.Equals(firstPrefix));
						
                        if (campaign != null && LocalCache.Gamer.Level < campaign.RequireLevel) {
                            mapList.ChangeCampignGrey(i, j, true);
                            mapList.ShowCampignElite(i, j, false);
                            
                            continue;
                        }
					}
					
                    List< CampaignHistory> historyList = CampaignHelper.GetCampaignHistory(LocalCache.Gamer, i+1, j+1, CampaignType.Normal);
                    List<CampaignHistory> winList = historyList.FindAll(c => c.WinTimes>0);
                    // Any history unlocks the node; because i only grows, maxPage ends as the
                    // highest chapter index holding such a node.
                    if (historyList.Count>0)
                    {
                        maxPage = i;
                        mapList.ChangeCampignGrey(i, j, false);
                        NGUItools.ShowGameObject(objRefrence.objs[j],true,0f);
                        UIRefrence uir = objRefrence.objs[j].GetComponent<UIRefrence>();
                        mapList.setCampignEliteName(i, j, LanguageCache.Get("elite-" + (i + 1) + "-" + (j + 1)));
                        mapList.setCampignName(i, j, LanguageCache.Get("chapter-" + (i + 1) + "-" + (j + 1)));
						
						// Stars are shown against a maximum of 3 per campaign source, e.g. 4
						// sources give 12.
						int star = CampaignHelper.GetCampaignStarByCampaignSource(campaignList);
                        int showStar = CampaignHelper.GetCampaignShowStarByStarNum(star,campaignList.Count*3);
                        mapList.ChangeCampignStar(i, j, showStar);
						
						GuideLocator gl = objRefrence.objs[j].GetComponent<GuideLocator>();
						if(gl==null)
						{
							gl = objRefrence.objs[j].AddComponent<GuideLocator>();
						}
						
						gl.guideLocations.Clear();
                        // Type 3 when every source has a win, e.g. 5 sources and 5 winning
                        // histories. Otherwise type 1, the guide locator gets latestPoint, and the
                        // battle effect is attached here if none exists yet, so it lands on the
                        // first such node scanned.
                        if (campaignList.Count <= winList.Count)
                        {
                            mapList.setCampignType(i,j,3);
                        }
                        else
                        {
                            mapList.setCampignType(i,j,1);
							if(battleEfx==null)
							{
						        battleEfx = GameObject.Instantiate(Resources.Load("FX/ui-dao")) as GameObject;
						        battleEfx.transform.parent = objRefrence.objs[j].transform;
						        battleEfx.transform.localPosition = Vector3.zero;
						        battleEfx.transform.localScale = Vector3.one;
							}
							gl.guideLocations.Add("latestPoint");
                        }
                        mapList.setCampignStarShine(i, j, historyList);

                        // Elite markers show once the elite campaign can open. Below its required
                        // level they stay grey; otherwise the chapter is recorded for the hero
                        // battle intro and elite stars shine from elite history.
                        if (CampaignHelper.CheckCampaignCanOpen(i + 1, j + 1, CampaignType.Elite))
                        {
                            mapList.ShowCampignElite(i, j, true);

                            if (LocalCache.Gamer.Level < CampaignHelper.GetCampaignRequireLevelByChapter(i + 1, j + 1, CampaignType.Elite))
                            {
                                mapList.ChangeCampignEliteGrey(i, j, true);
                            }
                            else
                            {
								
								if(!HasHeroBattleList.Contains((i+1)+string.Empty))
								{
									HasHeroBattleList.Add((i+1)+string.Empty);
								}

                                mapList.ChangeCampignEliteGrey(i, j, false);
								List<CampaignHistory> heroHistoryList = CampaignHelper.GetCampaignHistory(LocalCache.Gamer, i+1, j+1, CampaignType.Elite);
								mapList.setCampignEliteStarShine(i,j,heroHistoryList);
							}
							
							// Elite stars are totalled over the whole chapter, not only node j.
							List<CampaignSource> heroList = CampaignHelper.GetCampaignSourceByChapterInScene(i+1,CampaignType.Elite);
							int heroStar = CampaignHelper.GetCampaignStarByCampaignSource(heroList);
	                        int heroShowStar = CampaignHelper.GetCampaignShowStarByStarNum(heroStar,heroList.Count*3);
	                        mapList.ChangeCampignEliteStar(i, j, heroShowStar);
							
                        }
                        else
                        {
                            mapList.ShowCampignElite(i, j, false);
                        }
                    }
                    else
                    {
                        mapList.ChangeCampignGrey(i, j, true);
                        mapList.ShowCampignElite(i, j, false);
                    }
                }
            }
            // Chapters up to maxPage are activated and their fonts initialized; later ones are
            // hidden.
            for (int i = 0; i < root.objs.Length; i++)
            {
                if (i <= maxPage)
                {
                    root.objs[i].SetActive(true);
                    root.objs[i].GetComponent<UIFontLoader>().init();
                }
                else
                {
                    root.objs[i].SetActive(false);
                }
            }
			
			// With no pending target, animates back to the chapter of the last opened list, or
			// else jumps straight to the last unlocked chapter.
			if(chapter.Equals(string.Empty))
			{
				if(!retChapter.Equals(string.Empty))
				{
					string[] retbroken = retChapter.Split('-');
					
					mapList.grid.CenterObjectByIndex(int.Parse(retbroken[0])-1);
				}
				else
				{
					mapList.grid.CenterObjectByIndexImm(maxPage);
				}
			}
        }
    }
	
	/// <summary>
	/// Left arrow shows unless the first chapter is centered. Right arrow needs a later chapter in
	/// the list and the latest campaign's chapter beyond the centered one, e.g. centered index 1
	/// (chapter 2) with latest prefix 3-2-1 shows it, since 2 &lt; 3.
	/// </summary>
	void checkArrowShow()
	{
		int curIndex = mapList.grid.getCenterIndex();
		UIRefrence root = menuList.GetComponent<UIRefrence>();
        if (curIndex > 0)
        {
            menu.LeftArrow.SetActive(true);
        }
        else
        {
            menu.LeftArrow.SetActive(false);
        }

        if (curIndex < root.objs.Length - 1)
        {
			
			CampaignHistory campaignLast = CampaignHelper.GetCampaignLast(LocalCache.Gamer);
			string[] broken = campaignLast.Data.Prefix.Split('-');
			
            if (curIndex+1 < int.Parse(broken[0]))
            {
                menu.RightArrow.SetActive(true);
            }
            else
            {
                menu.RightArrow.SetActive(false);
            }
        }
        else
        {
            menu.RightArrow.SetActive(false);
        }
	}
  
	/// <summary>
	/// Hides the background's first two referenced objects and pauses the main camera.
	/// </summary>
	void onBGInstantiated(GameObject window)
	{
		windowBG = window;
        if (windowBG != null)
        {
            UIFullBGMenu windowFullbg = windowBG.GetComponent<UIFullBGMenu>();
            UIRefrence bgRefrences = windowFullbg.GetComponent<UIRefrence>();
            bgRefrences.objs[0].SetActive(false);
            bgRefrences.objs[1].SetActive(false);
			
			GameManager.getInstance().pauseMainCamera();
        }
	}
	
    void onItemOpenCompleted()
    {
		
    }

    void onEliteClick(System.Object arg)
    {
        if (arg != null)
        {
            string prefix = (string)arg;
            string[] broken = prefix.Split('-');
            // Elite entry is blocked below the level required for the chapter's elite campaign,
            // and that level is shown in a message box.
            int reqLevel = CampaignHelper.GetCampaignRequireLevelByChapter(int.Parse(broken[0]), int.Parse(broken[1]), CampaignType.Elite);
            if (LocalCache.Gamer.Level < reqLevel)
            {
                MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_PLAYERLEVELNEED+ reqLevel, TxtConstants.TXT_YES, TxtConstants.TXT_NO,null,null,null,1,null,null);
                return;
            }
        	openBattleList(prefix,false,CampaignType.Elite);
        }
    }

    void onBattleClick(System.Object arg)
    {
        if (arg != null)
        {
            string prefix = (string)arg;
        	openBattleList(prefix,false,CampaignType.Normal);
        }
    }
	/// <summary>
	/// Opens the chapter popup with three params: the history list, the background, and the prefix
	/// when isHint or an empty string otherwise. A chapter with no history gets one placeholder
	/// entry with CampaignID 1, so the list passed on is never empty.
	/// </summary>
	void openBattleList(string prefex,bool isHint,CampaignType type = CampaignType.Normal)
	{
		string[] broken = prefex.Split('-');
		// Stored so a later initBattlelist recenters on this chapter.
		retChapter = broken[0];
		
        List<CampaignHistory> historyList = CampaignHelper.GetCampaignHistory(LocalCache.Gamer, int.Parse(broken[0]), int.Parse(broken[1]), type);
        if (historyList.Count == 0)
        {
            CampaignHistory ch = new CampaignHistory();
            ch.CampaignID = 1;
            historyList.Add(ch);
        }
        
		List<System.Object> paramlist = new List<System.Object>();
		paramlist.Add(historyList);
		paramlist.Add(windowBG);
		if(isHint)
		{
			paramlist.Add(prefex);
		}
		else
		{
			paramlist.Add(string.Empty);
		}
		chapterList = (PopBattleChapterListManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/battleChapterControl", paramlist, false, true);
	}

    void onActiveClick(object arg)
    {

    }
    
    /// <summary>
    /// Called when the grid finishes a move; turns back on the arrows that the click handlers hid.
    /// </summary>
    void onMoveOver()
    {
        menu.setPointHilight(mapList.grid.getCenterIndex());
        checkArrowShow();
    }

    /// <summary>
    /// Both arrows stay hidden while the grid recenters; onMoveOver restores them.
    /// </summary>
    void onLeftClick(System.Object arg)
    {
        if (mapList != null && itemlist!=null)
        {
            mapList.grid.dir = 2;
            mapList.grid.isCenterNext = true;
            mapList.grid.Recenter();
            
            menu.RightArrow.SetActive(false);
            menu.LeftArrow.SetActive(false);
        }
    }

    void onRightClick(System.Object arg)
    {
        if (mapList != null && itemlist != null)
        {

            int curIndex = mapList.grid.getCenterIndex();
            UIRefrence root = menuList.GetComponent<UIRefrence>();
            // At or past the last unlocked chapter, scrolling right needs the next chapter's first
            // campaign, curIndex+2-1-1 (e.g. index 2 checks 4-1-1). A low level shows a message
            // and a missing source does nothing; otherwise the list is rebuilt before scrolling.
            if (curIndex >= maxPage)
            {
				List<CampaignSource> campaignList = CampaignHelper.GetCampaignSourceByChapter(curIndex + 2, 1, CampaignType.Normal);
				string firstPrefix = (curIndex+2)+"-"+(1)+"-"+(1);
				CampaignSource campaign = campaignList.Find(s => s.Prefix.Equals(firstPrefix));
				if(campaign!=null){
					if(LocalCache.Gamer.Level < campaign.RequireLevel)
					{
						 MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_PLAYERLEVELNEED+campaign.RequireLevel, TxtConstants.TXT_YES, TxtConstants.TXT_NO,null,null,null,1,null,null);
						 return;
					}
				
	                initBattlelist();
	                initData();
					checkArrowShow();
	                mapList.grid.dir = 1;
	                mapList.grid.isCenterNext = true;
	                mapList.grid.Recenter();
	                
					menu.RightArrow.SetActive(false);
					menu.LeftArrow.SetActive(false);
				}
            }
            else
            {
                mapList.grid.dir = 1;
                mapList.grid.isCenterNext = true;
                mapList.grid.Recenter();
                
				menu.RightArrow.SetActive(false);
				menu.LeftArrow.SetActive(false);
            }
        }
    }
}

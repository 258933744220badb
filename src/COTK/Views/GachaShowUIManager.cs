/*
 * Runs the reveal sequence for heroes drawn from a gacha, one hero at a time. SetContent, SetRanks
 * and SetStyle set up the data before Play, which builds the hero model through NMainUnitFactory.
 * Its OnCreateOver callback starts the door animation, whose clip event reaches OnPlayedOver; that
 * calls ShowHero after choujiangfxTime seconds, which in turn calls moveForward after
 * moveForwardTime seconds to reveal the hero, its info and the buttons. currentIdx selects the
 * entry in heroList and ranks: in TEN mode each confirm advances it and replays, while SINGLE
 * mode, skip and the end of the list destroy this object, restore the main menu and fire
 * onShowClosed.
 */
using UnityEngine;
using System.Collections.Generic;
using DrasaNia.Framework;
using CYMEZO.Game;
using CYMEZO.UIData;
using model;
using COTK;
using COTK.Helpers;
using utils;

namespace COTK.Views
{
		public class GachaShowUIManager : MonoBehaviour
		{
	   
	  		/// <summary>
	  		/// Clip name played on efxOpen, both to start the first reveal and to restart it for
	  		/// each later hero.
	  		/// </summary>
	  		private const string CHOUJIANG_ANIM = "dooropen";

		  	public GameObject skipButton;
		  	public GameObject confirmButton;
			public GameObject moreButton;
			public GameObject detailButton;
			public GameObject efxHolder;
			public GameObject efxHolder2;
			public GameObject niubiButton;
			public GameObject rootInfo;
			public GameObject buttonBG;
			public GameObject confirmButtonCenter;
			/// <summary>
			/// Hero IDs to reveal, indexed by currentIdx; ranks runs alongside it and may be
			/// shorter.
			/// </summary>
			private List<int> heroList;
			/// <summary>
			/// Layer passed to createHero for the spawned hero model.
			/// </summary>
			private const int UI_LAYER = 10;
			private int currentIdx;
			public GameObject heroToShow;
			public GameObject heroToLevel;
			public float choujiangfxTime = 1f;
			public float moveForwardTime = 0.8f;
			/// <summary>
			/// Set by the first OnCreateOver call and never cleared here; while it is null the
			/// animation callback and clip event get wired, so that wiring runs once per manager.
			/// </summary>
			private GameObject currentHero;
			private GachaShowType showType;
			private System.Action onShowClosed;
			private OnEvent buttonDetail;
			private OnEvent buttonMore;
			private view.ui.PopHeroGetManager popHeroGetMgr;
			/// <summary>
			/// Reset by Play and set by OnPlayedOver, so repeated clip events during one reveal
			/// start the effect chain only once.
			/// </summary>
			private bool heroIsDisplaying = false;
			private GameObject efxBG;
			private GameObject menubg;
			/// <summary>
			/// Starts empty so Play falls back to rank 1 when SetRanks was never called.
			/// </summary>
			private List<int> ranks = new List<int>();

	  		public UILabel LabelName;
	  		public UILabel LabelCountry;
	  		public UILabel LabelProp;
	  		public UILabel LabelStar;

			private AudioSource gachaHigh;
			private GameObject efx;

		  	public void SetOnShowClosed(System.Action onShowClosed)
		  	{
		    	this.onShowClosed = onShowClosed;
		  	}


		  	public void setOnDetail(OnEvent buttonDetail)
		  	{
		    	this.buttonDetail = buttonDetail;
		  	}

		    public void setOnMore(OnEvent buttonMore)
		    {
		        this.buttonMore = buttonMore;
		    }

		    private Transform heroObj;
		    private UIHeroDetail uiHero;
		    private GameObject efxOpen;



			/// <summary>
			/// Only the type is kept; it decides which buttons showButtons enables and how
			/// OnConfirmed proceeds.
			/// </summary>
			public void SetStyle(GachaShowType type, bool isGem)
			{
				this.showType = type;
				efxOpen = efxHolder;
			}

			/// <summary>
			/// Resets currentIdx so the next Play starts from the first ID.
			/// </summary>
			public void SetContent (List<int> heroIDs)
			{
				this.heroList = heroIDs;
				efxOpen = efxHolder;
				currentIdx = 0;
			}

			public void SetRanks(List<int> ranks)
			{
				this.ranks = ranks;
				currentIdx = 0;
			}

			private void hideButtons()
			{
				buttonBG.SetActive(false);
				rootInfo.SetActive(false);
				confirmButton.SetActive(false);
				skipButton.SetActive(false);
				moreButton.SetActive(false);
				detailButton.SetActive(false);
				niubiButton.SetActive(false);
				confirmButtonCenter.SetActive(false);
			}


	  		private void ShowHeroInfo()
	  		{
				rootInfo.SetActive(true);
				// Pushes the info panel to z -2600, the same depth moveForward gives the hero
				// anchor.
				rootInfo.transform.localPosition = new Vector3(rootInfo.transform.localPosition.x, rootInfo.transform.localPosition.y, -2600f);
		      	HeroSource heroSource = SourceCache<HeroSource>.GetSource(heroList[currentIdx]);
		      	MobSource ms =  SourceCache <MobSource>.GetSource(heroList[currentIdx]);
		      	LabelName.text = heroSource.Name;
	  			// Shows the prime type's numeric value minus one, not a name.
	  			LabelProp.text = ((int)ms.PrimeType - 1).ToString();
				// Builds one asterisk per star level, e.g. StarLevel 3 gives three asterisks.
				string star = string.Empty;
				for(int i = 0; i < heroSource.StarLevel; i++)
				{
					star += "*";
				}
				LabelStar.text = star;
	  		}

			private void showButtons()
		  	{

	  			ShowHeroInfo();
				confirmButtonCenter.SetActive(true);
				confirmButtonCenter.transform.localPosition = new Vector3(confirmButtonCenter.transform.localPosition.x, confirmButtonCenter.transform.localPosition.y, -2600f);
				// SINGLE greys and disables skip but enables more; TEN does the reverse; any other
				// type leaves both buttons as they were.
				switch (showType)
				{
					case GachaShowType.SINGLE:
						//改置灰
						utils.NGUItools.SpriteChangeToGrey(skipButton, false); 
						skipButton.GetComponent<UIButtonMessage>().enabled = false;

						utils.NGUItools.SpriteChangeToColor(moreButton, Color.white, false);
						moreButton.GetComponent<UIButtonMessage>().enabled = true;
						break;
					case GachaShowType.TEN:
						utils.NGUItools.SpriteChangeToColor(skipButton, Color.white, false); 
						skipButton.GetComponent<UIButtonMessage>().enabled = true;
						//改置灰
						utils.NGUItools.SpriteChangeToGrey(moreButton, false); 
						moreButton.GetComponent<UIButtonMessage>().enabled = false;
						break;
				}
		  	}

			public void Play()
			{
				// Parks the hero anchor at z -500 until moveForward brings it to -2600.
				if(heroToShow != null)
				{
					heroToShow.transform.localPosition = new Vector3(heroToShow.transform.localPosition.x, heroToShow.transform.localPosition.y, -500f);
				}
				UIDataManager.getInstance().getMainMenu().setAllVisiable(false);
				//将伙伴显示信息置空
				LabelStar.text = string.Empty;
				// Removes the background effect left by the previous hero's ShowHero when
				// replaying in TEN mode.
				if(efxBG != null)
				{
					Destroy(efxBG);
				}
	    		// Lets OnPlayedOver run once for this new hero.
	    		heroIsDisplaying = false;
				TransformHelper.ReAssignMaterial(transform);
				hideButtons();
				RenderQueuePromoter.DisplayRendererQueue(confirmButton.transform);
				// Removes the previous hero model before the next one is created.
				if (heroObj != null)
		    		Destroy(heroObj.gameObject);
				NMainUnitFactory nMainUnitFactory = new NMainUnitFactory();
				// Uses the rank at currentIdx when ranks holds one, otherwise 1; e.g. ranks {3}
				// with currentIdx 1 gives rank 1.
				int rank = 1;
				if(ranks.Count > currentIdx)
				{
					rank = ranks[currentIdx];	
				}
				var container = HeroUtils.convertToHeroContainer(heroList[currentIdx]); 			
				container.Hero.Rank = rank;

	    		// OnCreateOver is passed as the completion callback, continuing the sequence once
	    		// the model exists.
	    		heroObj = nMainUnitFactory.createHero(container, heroToShow.transform, UI_LAYER, 2f, true, 0, true, OnCreateOver, BattleUnitState.IDLE, false, 5f, 10f, true, false, 3000 ) ;
				uiHero = heroObj.GetComponentInChildren<UIHeroDetail>();
				// The hero's detail UI stays hidden until moveForward enables it.
				uiHero.gameObject.SetActive(false);
				
			}

	    	void OnCreateOver(GameObject heroObj)
	    	{
				//直接播放抽到的伙伴动画
				if(currentHero == null && efxOpen)
			    {
					// First hero only: routes the animation's end to OnPlayedOver, adds a
					// GachaCallback component and adds a clip event at time 0 that calls
					// OnAnimOver.
					RenderQueuePromoter.DisplayRendererQueue(efxOpen.transform);
					efxOpen.GetComponent<OnPlayedOver>().SetOnAnimOver(this.OnPlayedOver);
					efxOpen.animation.Play(CHOUJIANG_ANIM);
					AnimationEvent evenstar = new AnimationEvent();
					evenstar.functionName = "OnAnimOver";
					evenstar.time = 0;
					efxOpen.AddComponent("GachaCallback");
					efxOpen.animation.clip.AddEvent(evenstar);
			        
			    }
			    // Rewinds and replays the clip for every created hero, stopping any other
			    // animation on efxOpen.
			    efxOpen.animation[CHOUJIANG_ANIM].time = 0;
				efxOpen.animation.Play(CHOUJIANG_ANIM, PlayMode.StopAll);
			    currentHero = heroObj;
	    	}

	    	private void ShowHero()
	    	{
	    		// Kept in efxBG so the next Play can destroy it.
	    		efxBG = Instantiate(Resources.Load("choujiang/bg-fx")) as GameObject;
	    		efxBG.transform.parent = heroToShow.transform;
				efxBG.transform.localPosition = new Vector3(0, 0.4f, 2f);


	    		// Delays the reveal by moveForwardTime seconds.
	    		Invoke("moveForward", moveForwardTime);
			}

			private void moveForward()
			{
				AudioManager.getInstance().PlaySound(AudioConstants.SOUND_HEROLEVELUP, false);
				    	
	    		HeroSource heroSource = SourceCache<HeroSource>.GetSource(heroList[currentIdx]);
				if(heroToShow != null)
				{
					heroToShow.transform.localPosition = new Vector3(heroToShow.transform.localPosition.x, heroToShow.transform.localPosition.y, -2600f);
				}

				// Heroes with four or more stars get the extra sound and effect; releaseReource
				// later drops both.
				if(heroSource.StarLevel >= 4)
				{
					gachaHigh = AudioManager.getInstance().PlaySound(AudioConstants.SOUND_GACHAHIGH, false);
					efx = Instantiate(Resources.Load("choujiang/5star")) as GameObject;
				} 

				// The cheer state and stars are shown while the level display stays hidden.
				if (heroObj != null)
				{
					uiHero.gameObject.SetActive(true);
					uiHero.level.gameObject.SetActive(false);
					uiHero.ChangeBaseState(BattleUnitState.CHEER);
					uiHero.AllowFrameClick(false);
					uiHero.GetUIStar().Show();	
				}

		    	showButtons();
				// Notifies the introduction manager that a gacha result was shown.
				GameManager.getInstance().introductionManager.UpdateIntro(IntroImpl.IntroductionConstants.ON_GACHA);
		  	}

			private void Update ()
			{
		  		// Restarts the high-rarity sound each time it stops, so it loops until
		  		// releaseReource drops the reference.
		  		if(gachaHigh != null && !gachaHigh.isPlaying)
		  		{
		  			gachaHigh.Play();	
		  		}
			}


	   		/// <summary>
	   		/// Reached through OnPlayedOver.OnAnimOver, whose callback Play's first OnCreateOver
	   		/// set to this method.
	   		/// </summary>
	   		public void OnPlayedOver()
	   		{
	    		if(!heroIsDisplaying)
	    		{
					heroIsDisplaying = true;
					HeroSource heroSource = SourceCache<HeroSource>.GetSource(heroList[currentIdx]);
					string path = string.Empty;
					// Star levels 3, 4 and 5 each load their own effect prefab; every other level
					// loads a default one, placed at heroToLevel's origin.
					switch(heroSource.StarLevel)
					{
						case 3:
							path = "choujiang/choujiangfx-lan";
							break;
						case 4:
							path = "choujiang/choujiangfx-zi";
							break;
						case 5:
							path = "choujiang/choujiangfx-chen";
							break;
						default:
							path = "choujiang/choujiangfx-bai";
							break;
					}
					if(!string.IsNullOrEmpty(path))
					{
						GameObject holder = Instantiate(Resources.Load(path)) as GameObject;
						holder.transform.parent = heroToLevel.transform;
						holder.transform.localPosition = Vector3.zero;
					} 
					
				  
				  	// ShowHero follows after choujiangfxTime seconds.
				  	Invoke("ShowHero", choujiangfxTime);
				}
	   		}

		  /// <summary>
		  /// 伙伴详细信息
		  /// </summary>
		  private void OnDetail()
		  {
		    releaseReource();
		    UIButtonTools.onButtonClick();
		    var container = HeroUtils.convertToHeroContainer(heroList[currentIdx]); 
		    // Rank and level are raised to at least 1 before the detail callback receives the
		    // container.
		    container.Hero.Rank = Mathf.Max(1, container.Hero.Rank);
		    container.Hero.Level = Mathf.Max(1, container.Hero.Level);
		    if (buttonDetail != null)
		    {
		        buttonDetail(container);
		    }
		  }

		  /// <summary>
		  /// 再转一次
		  /// </summary>
		  private void OnMore()
		  {
		    UIButtonTools.onButtonClick();
            // Confirms first: in SINGLE mode this object is destroyed at frame end, after
            // buttonMore runs with a null argument; in TEN mode the next hero plays.
            OnConfirmed();
		    if (buttonMore != null)
		    {
		        buttonMore(null);
		    }
		  }

		  /// <summary>
		  /// 牛币装备点击
		  /// </summary>
		  private void OnNiubiClick()
		  {
		    UIButtonTools.onButtonClick();
		  }

		  private void releaseReource()
		  {
				// Dropping the reference stops Update from restarting the sound; the source itself
				// is not stopped here.
				gachaHigh = null;
				if(this.efx != null)
				{
					Destroy(this.efx);
				}
		  }

	  	  /// <summary>
	  	  /// 抽卡结束，按下跳过结束
	  	  /// </summary>
		  public void OnSkip()
		  {
		    // Ends the whole show at once, however many heroes remain.
		    releaseReource();
		    UIButtonTools.onButtonClick();
	        DestoryTransform(transform);
		    
		    if (onShowClosed != null)
		    {
		     	onShowClosed();
		    }
		    ShowResultList();
			UIDataManager.getInstance().getMainMenu().setAllVisiable(true);
		  }

		  private void ShowResultList()
		  {
		  }

		  private void showGacha(object arg)
		  {
		  }

		  private void DestoryTransform(Transform root)
		  {
		    // The null check lets callers pass transform without guarding.
		    if (root != null)
		    {
		        Destroy(root.gameObject);
		    }
		  }

		  public void OnConfirmed()
		  {
		    releaseReource();
		    UIButtonTools.onButtonClick();
		    switch (showType)
		    {
		        // SINGLE restores the main menu before onShowClosed; the TEN branch below calls
		        // onShowClosed first.
		        case GachaShowType.SINGLE:
		            this.DestoryTransform(transform);
				UIDataManager.getInstance().getMainMenu().setAllVisiable(true);
		            if (this.onShowClosed != null)
		            {
		                onShowClosed();
		            }
		            break;
		        case GachaShowType.TEN:
		            // Each confirm plays the next ID; after the last one, e.g. currentIdx reaching
		            // 10 in a list of 10, the show closes.
		            currentIdx++;
		            if (currentIdx < heroList.Count)
		            {
		                Play();
		            }
		            else
		            {
		                DestoryTransform(transform);
						if (onShowClosed != null)
						{
								onShowClosed();
						}
						ShowResultList();
						UIDataManager.getInstance().getMainMenu().setAllVisiable(true);
		            }
		            break;
		        default:
		            // Types other than SINGLE and TEN close immediately.
		            closeUI();
		            break;
		    }
		  }

		  private void closeUI()
		  {
		    this.DestoryTransform(transform);
			UIDataManager.getInstance().getMainMenu().setAllVisiable(true);
		    if (this.onShowClosed != null)
		    {
		        this.onShowClosed();
		    }
		  }

		}
}

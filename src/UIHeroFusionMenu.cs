/*
 * Drives the hero fusion screen, where material hero heads fill a set of slots and then produce a
 * fused hero. initMat clones the first prefab of the HeroHeadPrefab found in cache[0] into five
 * high-fusion slots, three same-fusion slots and one result slot. refreshMat calls initMat on
 * first use, fills the slots for the chosen type from a HeroContainer list, and colours the fusion
 * button only when the list has the exact count for that type. absorbNextMat fades one slot per
 * call, tracked by processingMatIndex. showFusionResult reveals the result and resets that index,
 * and destory hides every head and resets the cost label.
 */
using System.Collections.Generic;
using UnityEngine;
using utils;
using ui;
using model.hero;

public class UIHeroFusionMenu : UIWithDynamicComponent {

	//英雄融合类型
	public static readonly int HEROFUSION_SAME = 0;
	/// <summary>
	/// Fusion type codes passed to setFusionType, setMatIcon and refreshMat; high fusion uses five
	/// materials, same fusion uses three.
	/// </summary>
	public static readonly int HEROFUSION_HIGH = 1;

	//按钮监听事件
	protected OnEvent buttonHeroClick;
	protected OnEvent buttonFusionClick;
	protected OnEvent buttonSameFusionClick;
	protected OnEvent buttonHighFusionClick;
	protected OnEvent buttonBackClick;
	protected OnEvent buttonRuleClick;

	public UILabel   		labelCosts;
	public UILabel			labelDesp;
	public GameObject[]  highHeroes;
	public GameObject[]  highHeroIcons;
	public GameObject[]  sameHeroes;
	public GameObject[]  sameHeroIcons;
	public GameObject    heroFusionIcon;
	public GameObject    HighFusionHeroes;
	public GameObject    SameFusionHeroes;
	public GameObject 	 buttonFusionGO;
	protected UIButton   uiButtonFusion;


	//融合英雄记录
	protected List<GameObject>  highHeroMatList = new List<GameObject>();
	protected List<GameObject>  sameHeroMatList = new List<GameObject>();
	
	//融合头像原版本
	protected GameObject[] heroItems;
	//融合头像产生的新英雄
	protected GameObject heroFused;
	/// <summary>
	/// Set by initMat so refreshMat builds the slot icons only once; destory leaves it true because
	/// it only hides the heads.
	/// </summary>
	protected bool isMatInited = false;
	/// <summary>
	/// Index of the next slot absorbNextMat fades, counting up from 0; showFusionResult and destory
	/// set it back to 0.
	/// </summary>
	protected int  processingMatIndex = 0;

	public void registRuleClick( OnEvent buttonRuleClick ) {
		this.buttonRuleClick = buttonRuleClick;
	}

	public void registFusionClick( OnEvent buttonFusionClick ) {
		this.buttonFusionClick = buttonFusionClick;
	}
	
	public void registSameFusionClick( OnEvent buttonSameFusionClick ) {
		this.buttonSameFusionClick = buttonSameFusionClick;
	}
	
	public void registHighFusionClick( OnEvent buttonHighFusionClick ) {
		this.buttonHighFusionClick = buttonHighFusionClick;
	}
	
	public void registBackClick( OnEvent buttonBackClick ) {
		this.buttonBackClick = buttonBackClick;
	}
	
	public void registHeroClick( OnEvent buttonHeroClick ) {
		this.buttonHeroClick = buttonHeroClick;
	}

	//被吞噬的融合材料会有光效
	public void absorbNextMat( int type ) {
		// Each call fades the high slot at the current index to alpha 0 over 0.4 seconds, so at
		// most five calls can run between resets, one per high slot.
		HeroHeadComponent heroHead = highHeroMatList[processingMatIndex].GetComponent<HeroHeadComponent>();
		TweenAlpha.Begin( highHeroMatList[processingMatIndex], 0.4f, 0 );
		// The same list has only three slots, so indices 3 and 4 fade only high slots.
		if( processingMatIndex < 3 ) {
			heroHead = sameHeroMatList[processingMatIndex].GetComponent<HeroHeadComponent>();
			TweenAlpha.Begin( sameHeroMatList[processingMatIndex], 0.4f, 0 );
		}
		processingMatIndex++;
	}

	public void setFusionType( int Type ) {
		if( Type == HEROFUSION_SAME ) {
			SameFusionHeroes.SetActive( true );
			HighFusionHeroes.SetActive( false );
			setDesp( LanguageCache.Get( "TXT_SAMESTARDESP" ) );
			return ;
		}
		if(Type == HEROFUSION_HIGH ) {
			SameFusionHeroes.SetActive( false );
			HighFusionHeroes.SetActive( true );
			setDesp( LanguageCache.Get( "TXT_HIGHSTARDESP" ) );
			return ;
		}
		UnityEngine.Debug.Log("Wrong fusion type!");
	}

	protected void setMatIcon( GameObject icon, bool isMat, int type ) {
		// Every slot, including the result slot, is a copy of the first prefab in heroItems, which
		// initMat must have filled.
		GameObject heroHeadPrefabInstance = Instantiate( heroItems[ 0 ] ) as GameObject;
		heroHeadPrefabInstance.AddComponent<UISprite>();
		if( heroHeadPrefabInstance != null ) {
			//一些关于新英雄的赋值
			heroHeadPrefabInstance.collider.enabled = false;
			HeroHeadComponent heroHeadComponent = heroHeadPrefabInstance.GetComponent<HeroHeadComponent>();
			heroHeadComponent.levelInfo.gameObject.SetActive( true );
			// Depths 10, 11 and 12 stack the background below the head icon and the icon below the
			// name label.
			heroHeadComponent.nameInfo.GetComponent<UILabel>().depth = 12;
			heroHeadComponent.rarityInfo.gameObject.SetActive( true );
			heroHeadComponent.background.GetComponent<UISprite>().depth = 10;
			heroHeadComponent.headIcon.GetComponent<UISprite>().depth = 11;
			//材料英雄头像记录
			if( isMat == true ) {
				if( type == HEROFUSION_HIGH ) {
					highHeroMatList.Add( heroHeadPrefabInstance );
				} else if( type == HEROFUSION_SAME ) {
					sameHeroMatList.Add( heroHeadPrefabInstance );
				}
			} else {
				//生成的英雄
				heroFused = heroHeadPrefabInstance;
			}
			//设置英雄头像位置
			heroHeadPrefabInstance.transform.parent = icon.transform.transform;
			// Setting transform.parent keeps the world transform, so local position and scale are
			// reset to sit the head exactly on the slot at unit size.
			heroHeadPrefabInstance.transform.localPosition = UnityEngine.Vector3.zero;
			heroHeadPrefabInstance.transform.localScale = new UnityEngine.Vector3( 1f, 1f, 1f);
		}
	}

	public void init() {
		//初始化一些参数
		TweenScale tween = heroFusionIcon.GetComponent<TweenScale>();
		// The result icon's scale tween stays off until showFusionResult restarts it.
		tween.enabled = false;
		
		// The UIButton lookup runs once and is cached for later calls.
		if( uiButtonFusion == null ) {
			uiButtonFusion = buttonFusionGO.GetComponent<UIButton>();
		}
		NGUItools.SpriteChangeToGrey( buttonFusionGO,true );
	}

	//设置材料头像
	public void initMat() {
		// This needs a non-empty first entry in cache, whose first node holds the HeroHeadPrefab
		// with the prefabs to clone.
		HeroHeadPrefab heroHeadPrefabComponent = cache[0].First.Value.GetComponent<HeroHeadPrefab>();
		heroItems = heroHeadPrefabComponent.atlasPrefab;
		// New lists replace the old ones, so each call starts both slot records empty before
		// adding five and three heads.
		highHeroMatList = new List<GameObject>();
		sameHeroMatList = new List<GameObject>();
		// highHeroIcons needs at least five entries and sameHeroIcons at least three; the result
		// head is parented to heroFusionIcon.
		for( int i = 0;i < 5;i ++ ) {
			setMatIcon( highHeroIcons[ i ], true, HEROFUSION_HIGH );
		}
		for( int i = 0;i < 3;i ++ ) {
			setMatIcon( sameHeroIcons[ i ], true, HEROFUSION_SAME );
		}
		setMatIcon( heroFusionIcon, false, 0 );
		isMatInited = true;
	}

	public void refreshMat( List<HeroContainer> matList, int type ) {
		if( isMatInited == false ) {
			initMat();
		}
		// Each refresh hides the result head and greys the button first, so a previous result or
		// enabled button never carries over.
		HeroHeadComponent heroHeadComponent = heroFused.GetComponent<HeroHeadComponent>();
		heroHeadComponent.gameObject.SetActive( false );
		NGUItools.SpriteChangeToGrey( buttonFusionGO,true );

		if ( type == HEROFUSION_HIGH ) {
			// Only an exact count enables the button; with four materials, for example, it stays
			// grey.
			if( matList.Count == 5 ) {
				//当融合材料够了就激活融合按钮
				NGUItools.SpriteChangeToColor( buttonFusionGO, UnityEngine.Color.white, true );
			}
			for( int i = 0;i < highHeroMatList.Count;i ++ ) {
				if( highHeroMatList != null ) {
					HeroHeadComponent heroHead = highHeroMatList[ i ].GetComponent<HeroHeadComponent>();
					heroHead.gameObject.SetActive( false );
					// Every slot is hidden, then slot i is shown only if matList has an entry i.
					// With two materials, slots 0 and 1 show and slots 2 to 4 stay hidden, and
					// entries past the slot count are ignored.
					if ( i < matList.Count ) {
						heroHead.setEmpty();
						heroHead.setHero( matList[ i ] );
						heroHead.gameObject.SetActive( true );
					}
				}
				// A zero-length tween sets alpha straight back to 1, undoing any fade left by
				// absorbNextMat.
				TweenAlpha.Begin( highHeroMatList[ i ], 0, 1 );
			}
		}else if( type == HEROFUSION_SAME ) {
			if( matList.Count == 3 ) {
				NGUItools.SpriteChangeToColor( buttonFusionGO, UnityEngine.Color.white, true );
				//当融合材料够了就激活融合按钮
			}
			for( int i = 0;i < sameHeroMatList.Count;i ++ ) {
				if( sameHeroMatList != null )  {
					HeroHeadComponent heroHead = sameHeroMatList[ i ].GetComponent<HeroHeadComponent>();
					heroHead.gameObject.SetActive( false );
					if ( i < matList.Count ) {
						heroHead.setEmpty();
						heroHead.setHero( matList[ i ] );
						heroHead.gameObject.SetActive( true );
					}
				}
				TweenAlpha.Begin( sameHeroMatList[ i ], 0, 1 );
			}		
		}
	}

	public void setCosts( string costs, UnityEngine.Color color ) {
		labelCosts.text = costs;
		labelCosts.color = color;
		// Called after the text and colour change so the label shows both.
		labelCosts.Invalidate( false );
	}

	public void setDesp( string desp ) {
		labelDesp.text = desp;
	}

	//生成新英雄
	public void showFusionResult( model.hero.HeroContainer hero, int type ) {
		HeroHeadComponent heroHead = heroFused.GetComponent<HeroHeadComponent>();
		heroHead.setHero( hero );
		heroHead.gameObject.SetActive( true );
		// ResetToBeginning before enabling makes the scale tween replay from its start on each
		// result.
		TweenScale tween = heroFusionIcon.GetComponent<TweenScale>();
		tween.ResetToBeginning();
		tween.enabled = true;
		// Resetting here lets the next fusion fade slots starting again from slot 0.
		processingMatIndex = 0;
		NGUItools.SpriteChangeToGrey(buttonFusionGO,true);
	}
	//销毁
	public void destory() {
		//初始化参数
		labelCosts.text = "0";
		// Costs go back to "0" in red, the same state setCosts would show for an unaffordable
		// cost.
		labelCosts.color = UnityEngine.Color.red;
		processingMatIndex = 0;
		//脱下材料界面
		for( int i = 0;i < highHeroMatList.Count;i ++ ) {
				HeroHeadComponent heroHead = highHeroMatList[ i ].GetComponent<HeroHeadComponent>();
				heroHead.gameObject.SetActive( false );
		}
		for( int i = 0;i < sameHeroMatList.Count;i ++ ) {
				HeroHeadComponent heroHead = sameHeroMatList[ i ].GetComponent<HeroHeadComponent>();
				heroHead.gameObject.SetActive( false );
		}
		// heroFused is still null if destory runs before initMat.
		if( heroFused != null ) {
			HeroHeadComponent heroHead = heroFused.GetComponent<HeroHeadComponent>();
			heroHead.gameObject.SetActive( false );
		}
	}

	// button click.
	void onRuleClick()
	{
		UIButtonTools.onButtonClick();
		if( buttonRuleClick != null ) {
			buttonRuleClick.Invoke( null );
		}
		UnityEngine.Debug.Log( "onRuleClick" );
	}
	
	void onBackClick()
	{
		UIButtonTools.onButtonClick();
		if( buttonBackClick != null) {
			buttonBackClick.Invoke( null );
		}
		UnityEngine.Debug.Log("onBackClick");
	}
	
	void onFusionClick()
	{
		UIButtonTools.onButtonClick();
		if( buttonFusionClick != null ) {
			buttonFusionClick.Invoke( null );
		}
		UnityEngine.Debug.Log("onFusionClick");
	}
	
	void onSameFusionClick()
	{
		UIButtonTools.onButtonClick();
		if( buttonSameFusionClick != null ) {
			buttonSameFusionClick.Invoke( null );
		}
		UnityEngine.Debug.Log("onSameFusionClick");
	}
	
	void onHighFusionClick()
	{
		UIButtonTools.onButtonClick();
		if( buttonHighFusionClick != null ) {
			buttonHighFusionClick.Invoke( null );
		}
		UnityEngine.Debug.Log("onHighFusionClick");
	}
	
	void onHeroClick()
	{
		UIButtonTools.onButtonClick();
		if( buttonHeroClick != null ) {
			buttonHeroClick.Invoke( null );
		}
		UnityEngine.Debug.Log("onHeroClick");
	}
}

/*
 * Drives one hero portrait cell built from NGUI widgets. Given a HeroContainer, it switches child
 * widgets on or off, fills them from the Hero and from the MobSource found by container.mobID, and
 * passes input to registered callbacks. setHero, setFragment and setHeadWithArgs each call
 * CheckInit to fix draw depths, fill the widgets, store the container and clear grey colouring.
 * setEmpty, setPlus and SetNull blank the cell instead. The stored container is what showNation,
 * getHero and the four on* handlers read, so showNation needs one of the fill methods to have run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using model.hero;
using utils;
using CYMEZO.Game;
using DrasaNia.Framework;

/// <summary>
/// Every widget is a child Transform assigned in the Inspector. Each public method changes only the
/// widgets it names, so the visible state is whatever the last calls left behind.
/// </summary>
public class HeroHeadComponent : UIComponent {
	
	/// <summary>
	/// Written by setHero, setFragment and setHeadWithArgs. ShowFragmentFrame reads it for fragment
	/// counts and showNation for faction and type. The input handlers pass it to their callbacks
	/// even when it is still null.
	/// </summary>
	private HeroContainer heroContainer;
	/// <summary>
	/// levelInfo, nameInfo, rarityInfo, propIcon, headIcon, background, lvIcon and selectedIcon are
	/// used without null checks. Most fill and reset methods test the remaining widgets for null
	/// before touching them.
	/// </summary>
	public Transform levelInfo;
	public Transform nameInfo;
	public Transform rarityInfo;
	public Transform background;
	public Transform headIcon;
	public Transform propIcon;
	public Transform selectedIcon;
	public Transform lockIcon;
	public Transform lvIcon;
	public Transform eqIcon;
	public Transform descInfo;
	public Transform commonBG;
	public Transform fragmentShield;
	public Transform hpBar;
    public Transform country;

	/// <summary>
	/// Each callback is set by its set*Listener method and invoked by the matching on* handler with
	/// heroContainer as the argument.
	/// </summary>
	private OnEvent onHeroClicked;
	private OnEvent onHeroLongPress; 
	private OnEvent onHeroPress; 
	private OnEvent onHeroRelease;

	/// <summary>
	/// A background sprite name is this prefix plus the hero's Rank, or plus 1 when Rank is not
	/// positive; Rank 3 gives "Generals-3".
	/// </summary>
	private static readonly string BGPrefix = "Generals-";
    /// <summary>
    /// ShowFragmentFrame picks from this list with StarLevel - 2, clamped to 0..3. StarLevel 2 or
    /// lower therefore takes the first entry, and 5 or higher takes the last.
    /// </summary>
    private static readonly string[] FragName = { "eqptGreen", "eqptBlue", "eqptPurple","eqptOrg" };
	private static readonly string lvPrefix = "01";
	/// <summary>
	/// setEmpty puts this sprite name on the background.
	/// </summary>
	private static readonly string Empty = "Generals-blank";
	private static readonly string Plus = "lock";
	private HeroList owner;
	private bool selected = false;
	/// <summary>
	/// Indexed by HeroUtils.getHeroPrefabIndex of the icon id. The array needs an entry for every
	/// index that method returns for the icons in use, including id 0 when no MobSource is found.
	/// </summary>
	public UIAtlas[] atlasPrefabs;
	bool isInited = false;
	/// <summary>
	/// Runs on every fill and sets fixed NGUI depths, where a higher depth draws on top: commonBG
	/// 7, head from 8, background 12, lvIcon and shield 13, bar 14 and 15, labels 16 and 17,
	/// selection and hint 19. It also hides hpBar, which is why setFragment calls showHpBar
	/// afterwards. setHero and setFragment overwrite the head depth set here: prefab index 1 gives
	/// 9 here and 10 there.
	/// </summary>
	private void CheckInit(Hero hero)
	{
        levelInfo.GetComponent<UILabel>().depth = 16;
		nameInfo.GetComponent<UILabel>().depth = 16;
		propIcon.GetComponent<UILabel>().depth = 17;
		headIcon.GetComponent<UISprite>().depth = 8 + HeroUtils.getHeroPrefabIndex(hero.HeroID);
		background.GetComponent<UISprite>().depth = 12;
		lvIcon.GetComponent<UISprite>().depth = 13;
		rarityInfo.GetComponent<UILabel>().depth = 17;
		selectedIcon.GetComponent<UISprite>().depth = 19;
		if (fragmentShield != null) {
			fragmentShield.GetComponent<UISprite>().depth = 13;
		}
		if (eqIcon != null) {
			eqIcon.GetComponent<UISprite>().depth = 19;
		}
		if (descInfo != null) {
            descInfo.GetComponent<UILabel>().depth = 16;
		}
		if (commonBG != null) {
			commonBG.GetComponent<UISprite>().depth = 7;
		}
		if (hpBar != null) {
			hpBar.GetComponent<UISlider>().foregroundWidget.depth = 15;
			hpBar.GetComponent<UISlider>().backgroundWidget.depth = 14;
			hpBar.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The active flag is checked first so that SetActive is only called when the state actually
	/// changes.
	/// </summary>
	public void showHpBar(bool isShow)
	{
		if (isShow) {
			if(!hpBar.gameObject.active)
			{
				hpBar.gameObject.SetActive(true);
			}
		}
		else {
			if(hpBar.gameObject.active)
			{
				hpBar.gameObject.SetActive(false);
			}
		}
	}
	
	public void setHeroList(HeroList owner)
	{
		this.owner = owner;
	}

	
	/// <summary>
	/// For HERO_FRAGMENT containers, it shows the shield tinted by star level, hides the
	/// background, type label and level icon, and puts the count/total text in the level label. For
	/// any other type it only hides the shield. The counts come from the heroContainer field rather
	/// than the parameter, so callers store the container first.
	/// </summary>
	private void ShowFragmentFrame(HeroContainer container)
	{
		if (container.type == ContainerType.HERO_FRAGMENT) {
			if (fragmentShield != null) {
				//有碎片记忆
				fragmentShield.gameObject.SetActive (true);
                // StarLevel 4 gives 2, the third sprite; StarLevel 1 gives -1, which is clamped to
                // 0.
                int ran = Mathf.Clamp(container.Hero.Data.StarLevel - 2, 0, FragName.Length-1);
				fragmentShield.GetComponent<UISprite>().spriteName = FragName[ran];
			}
			
			if (background != null) 
			{
				background.gameObject.SetActive (false);
			}
			if (propIcon != null) {
				propIcon.gameObject.SetActive (false);
			}
			if (lvIcon != null) {
				lvIcon.gameObject.SetActive (false);
			}
			//0/20
			levelInfo.GetComponent<UILabel> ().text = heroContainer.FragmentCount + "/" + heroContainer.FragmentTotal;
		} else {
			if (fragmentShield != null) {
				fragmentShield.gameObject.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Fills the cell for a hero; a null container leaves the cell untouched. The steps run in this
	/// order: activate the core widgets, CheckInit, hide the extras, fill from hero.Data when it
	/// exists, store the container, clear grey, then ShowFragmentFrame. That last step can re-hide
	/// widgets for fragment containers.
	/// </summary>
	public void setHero(HeroContainer container)
	{
		if(container != null)
		{//用container的Datas
			Hero hero = container.Hero;
			levelInfo.gameObject.SetActive(true);
			nameInfo.gameObject.SetActive(true);
			rarityInfo.gameObject.SetActive(true);
			propIcon.gameObject.SetActive(true);
			headIcon.gameObject.SetActive(true);
			background.gameObject.SetActive(true);
			lvIcon.gameObject.SetActive(true);
			if (descInfo != null) {
				descInfo.gameObject.SetActive(true);
			}
			CheckInit(hero);
			if (descInfo != null) {
				descInfo.GetComponent<UILabel>().text = string.Empty;
			}
			// Doubles the prefab index that CheckInit used, so index 2 gives depth 12 instead of
			// 10.
			headIcon.GetComponent<UISprite>().depth = 8 + HeroUtils.getHeroPrefabIndex(hero.HeroID)*2;
			if(lockIcon != null)
			{
				lockIcon.gameObject.SetActive(false);
			}
			if (eqIcon != null) {
				eqIcon.gameObject.SetActive(false);
			}
			if (commonBG != null) {
				commonBG.gameObject.SetActive(false);
			}
			selectedIcon.gameObject.SetActive(false);
			
			// When Data is null, the labels and sprites keep whatever an earlier call put in them;
			// only visibility and depths change.
			if(hero.Data!=null)
			{
				nameInfo.GetComponent<UILabel>().text = hero.Data.Name;
				nameInfo.GetComponent<UILabel>().color = Color.white;
				propIcon.GetComponent<UILabel>().color = Color.white;
				if(hero.Mob!=null)
				{
					// Shows the integer value of PrimeType minus one, so a value of 3 shows "2".
					// When Mob is null, the text from an earlier call stays.
					propIcon.GetComponent<UILabel>().text = ((int)hero.Mob.PrimeType-1).ToString();
				}
				
				levelInfo.GetComponent<UILabel>().color = Color.white;
				levelInfo.GetComponent<UILabel>().text = hero.Level.ToString();
				int heroID = 0;
				// The head sprite comes from the MobSource icon id rather than hero.HeroID. With
				// no source, heroID stays 0 and the sprite name is "0". int.Parse throws
				// FormatException when Icon is not integer text.
				MobSource ms = 	SourceCache<MobSource>.GetSource(container.mobID);
				if(ms!=null)
					heroID = int.Parse(ms.Icon);
				
				headIcon.GetComponent<UISprite>().atlas = atlasPrefabs[HeroUtils.getHeroPrefabIndex(heroID)];
				headIcon.GetComponent<UISprite>().spriteName = heroID.ToString();
				rarityInfo.GetComponent<UILabel>().color = Color.white;
				// Puts one asterisk per star, so StarLevel 3 gives "***" and 0 gives an empty
				// label. PadLeft throws ArgumentOutOfRangeException for a negative level.
				rarityInfo.GetComponent<UILabel>().text = string.Empty.PadLeft(hero.Data.StarLevel, '*');
                // Five stars give -25, three give -21 and one gives -17, so fewer stars get less
                // negative character spacing.
                rarityInfo.GetComponent<UILabel>().spacingX = -25 + (5 - hero.Data.StarLevel) * 2;
				if(hero.Rank >0)
				{
                    lvIcon.GetComponent<UISprite>().spriteName = string.Empty;
					background.GetComponent<UISprite>().spriteName = BGPrefix + hero.Rank;
				}
				else
				{
					lvIcon.GetComponent<UISprite>().spriteName = string.Empty;
					background.GetComponent<UISprite>().spriteName = BGPrefix + 1;
				}
			}
			// This must come before ShowFragmentFrame, which reads the field and not its argument.
			heroContainer = container;
			// Clears any grey colouring that an earlier setGrey(true) left on these widgets.
			setGrey(false);
			levelInfo.localScale = Vector3.one;
            ShowFragmentFrame(container);
		}
	}

	/// <summary>
	/// Fills the cell for a fragment: count/total in the level label, commonBG shown, the hp bar
	/// used as a progress bar, and the shield hidden. It does not call ShowFragmentFrame.
	/// heroContainer is stored first because several later lines read the field. A null container
	/// does nothing.
	/// </summary>
	public void setFragment(HeroContainer container)
	{
		if(container != null)
		{//用container的Datas
			heroContainer = container;
			Hero hero = container.Hero;
			levelInfo.gameObject.SetActive(true);
			nameInfo.gameObject.SetActive(true);
			rarityInfo.gameObject.SetActive(true);
			propIcon.gameObject.SetActive(true);
			headIcon.gameObject.SetActive(true);
			background.gameObject.SetActive(true);
			lvIcon.gameObject.SetActive(true);
			if (descInfo != null) {
				descInfo.gameObject.SetActive(true);
			}
			CheckInit(hero);
			if (descInfo != null) {
				descInfo.GetComponent<UILabel>().text = string.Empty;
			}
			//设置depth
			headIcon.GetComponent<UISprite>().depth = 8 + HeroUtils.getHeroPrefabIndex(hero.HeroID)*2;
			if (eqIcon != null) {
				eqIcon.gameObject.SetActive(false);
			}
			if (commonBG != null) {
				commonBG.gameObject.SetActive(true);
			}
			selectedIcon.gameObject.SetActive(false);
			
			if(hero.Data!=null)
			{
				nameInfo.GetComponent<UILabel>().text = hero.Data.Name;
				nameInfo.GetComponent<UILabel>().color = Color.white;
				propIcon.GetComponent<UILabel>().color = Color.white;
				if(hero.Mob!=null)
				{
					propIcon.GetComponent<UILabel>().text = ((int)hero.Mob.PrimeType-1).ToString();
				}
				
				levelInfo.GetComponent<UILabel>().color = Color.white;
				levelInfo.GetComponent<UILabel>().text = heroContainer.FragmentCount + "/" + heroContainer.FragmentTotal;

				// The rank-one frame is always used here, whatever the hero's Rank.
				background.GetComponent<UISprite>().spriteName = BGPrefix + 1;

				int heroID = 0;
				MobSource ms = 	SourceCache<MobSource>.GetSource(container.mobID);
				if(ms!=null)
					heroID = int.Parse(ms.Icon);
				
				headIcon.GetComponent<UISprite>().atlas = atlasPrefabs[HeroUtils.getHeroPrefabIndex(heroID)];
				headIcon.GetComponent<UISprite>().spriteName = heroID.ToString();
				rarityInfo.GetComponent<UILabel>().color = Color.white;
				rarityInfo.GetComponent<UILabel>().text = string.Empty.PadLeft(hero.Data.StarLevel, '*');
                rarityInfo.GetComponent<UILabel>().spacingX = -25 + (5 - hero.Data.StarLevel) * 2;

				if (lvIcon != null && !lvIcon.gameObject.active) {
					lvIcon.gameObject.SetActive(true);
				}

                //国家号
                country.GetComponent<UILabel>().text = "n" + (int)heroContainer.Hero.Data.FactionType;
			}
			setGrey (false);
			levelInfo.localScale = Vector3.one;

			//碎片血条
			showHpBar (true);

			// Holds the collected fraction, e.g. 5 of 20 gives 0.25. A FragmentTotal of 0 keeps
			// the bar at 0 instead of dividing by zero.
			float percent = 0f;
			if (heroContainer.FragmentTotal > 0) {
				percent = (float)heroContainer.FragmentCount / (float)heroContainer.FragmentTotal;
			}

			hpBar.GetComponent<UISlider>().value = percent;
			hpBar.GetComponent<UISlider>().ForceUpdate();

			if (fragmentShield != null) {
				fragmentShield.gameObject.SetActive (false);
			}
		}
	}

    /// <summary>
    /// Switches propIcon between the faction text "n" plus FactionType and the PrimeType - 1 number
    /// that setHero writes. It reads heroContainer, so a fill method must run first, and the false
    /// branch also needs Hero.Mob.
    /// </summary>
    public void showNation(bool isShow)
    {
        if (isShow)
        {
            propIcon.GetComponent<UILabel>().text = "n" + (int)heroContainer.Hero.Data.FactionType;
        }
        else
        {
            propIcon.GetComponent<UILabel>().text = ((int)heroContainer.Hero.Mob.PrimeType-1).ToString();
        }
    }
	
	/// <summary>
	/// Hides every widget, background included. Unlike setEmpty and setPlus, it leaves sprite
	/// names, colours and description text as they were.
	/// </summary>
	public void SetNull()
	{
		levelInfo.gameObject.SetActive(false);
		nameInfo.gameObject.SetActive(false);
		rarityInfo.gameObject.SetActive(false);
		background.gameObject.SetActive(false);
		propIcon.gameObject.SetActive(false);
		selectedIcon.gameObject.SetActive(false);
		headIcon.gameObject.SetActive(false);
		lvIcon.gameObject.SetActive(false);
		descInfo.gameObject.SetActive(false);
		if (fragmentShield != null) {
			fragmentShield.gameObject.SetActive(false);
		}
		if(lockIcon != null) {
			lockIcon.gameObject.SetActive(false);
		}
		if (eqIcon != null) {
			eqIcon.gameObject.SetActive(false);
		}
		if (commonBG != null) {
			commonBG.gameObject.SetActive(false);
		}
		if (hpBar != null) {
			hpBar.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Leaves only the background visible, with the Empty sprite. It also clears the description
	/// and removes grey colouring.
	/// </summary>
	public void setEmpty()
	{
		if (descInfo != null) {
			descInfo.GetComponent<UILabel>().text = string.Empty;
		}
		levelInfo.gameObject.SetActive(false);
		nameInfo.gameObject.SetActive(false);
		rarityInfo.gameObject.SetActive(false);
		
		background.gameObject.SetActive(true);

		propIcon.gameObject.SetActive(false);
		selectedIcon.gameObject.SetActive(false);
		headIcon.gameObject.SetActive(false);
		lvIcon.gameObject.SetActive(false);
		if (fragmentShield != null) {
			fragmentShield.gameObject.SetActive(false);
		}
		if(lockIcon != null) {
			lockIcon.gameObject.SetActive(false);
		}
		if (eqIcon != null) {
			eqIcon.gameObject.SetActive(false);
		}
		if (commonBG != null) {
			commonBG.gameObject.SetActive(false);
		}
		if (hpBar != null) {
			hpBar.gameObject.SetActive(false);
		}
		background.GetComponent<UISprite>().spriteName = Empty;
		setGrey(false);
	}

	/// <summary>
	/// Works like setEmpty but shows lockIcon and gives the background an empty sprite name. Grey
	/// colouring is not reset here.
	/// </summary>
	public void setPlus()
	{
		if (descInfo != null) {
			descInfo.GetComponent<UILabel>().text = string.Empty;
		}
		levelInfo.gameObject.SetActive(false);
		nameInfo.gameObject.SetActive(false);
		rarityInfo.gameObject.SetActive(false);
		
		background.gameObject.SetActive(true);
		
		propIcon.gameObject.SetActive(false);
		selectedIcon.gameObject.SetActive(false);
		headIcon.gameObject.SetActive(false);
		lvIcon.gameObject.SetActive(false);
		if (fragmentShield != null) {
			fragmentShield.gameObject.SetActive(false);
		}
		if (lockIcon != null) {
			lockIcon.gameObject.SetActive(true);
		}
		if (eqIcon != null) {
			eqIcon.gameObject.SetActive(false);
		}
		if (commonBG != null) {
			commonBG.gameObject.SetActive(false);
		}
		if (hpBar != null) {
			hpBar.gameObject.SetActive(false);
		}

		background.GetComponent<UISprite>().spriteName = string.Empty;
	}

	void SetFragmentShield(HeroContainer container)
	{
		
	}

	/// <summary>
	/// Lists the parts that setHeadWithArgs can switch on. The head icon is always shown; the
	/// shield depends on ShowFragmentFrame; the selection icon and hp bar are not listed.
	/// </summary>
	public enum HeroHeadPart
	{
		Background,
		rarity,
		level,
		name,
		prop,
		lockIcon,
		equip,
		desc,
		commonBG,
	}

	/// <summary>
	/// Hides everything, shows the head icon from the MobSource, then switches on each listed part.
	/// A null or empty list leaves only the head icon, and a repeated entry just repeats the same
	/// assignments. Afterwards ShowFragmentFrame may hide the background, type label and level icon
	/// again for fragment containers.
	/// </summary>
	public void setHeadWithArgs(HeroContainer container, List<HeroHeadPart> parts = null)
	{
		if(container != null)
		{
			Hero hero = container.Hero;
			CheckInit(hero);
			if (descInfo != null) {
				descInfo.gameObject.SetActive(false);
			}
			levelInfo.gameObject.SetActive(false);
			nameInfo.gameObject.SetActive(false);
			rarityInfo.gameObject.SetActive(false);
			background.gameObject.SetActive(false);
			propIcon.gameObject.SetActive(false);
			selectedIcon.gameObject.SetActive(false);
			headIcon.gameObject.SetActive(false);
			lvIcon.gameObject.SetActive(false);
			if (fragmentShield != null) {
				fragmentShield.gameObject.SetActive (false);
			}
			if (commonBG != null) {
				commonBG.gameObject.SetActive(false);
			}
			if(lockIcon != null) {
				lockIcon.gameObject.SetActive(false);
			}
			if (eqIcon != null) {
				eqIcon.gameObject.SetActive(false);
			}
			if (hpBar != null) {
				hpBar.gameObject.SetActive(false);
			}
			headIcon.gameObject.SetActive(true);
			int heroID = 0;
			MobSource ms = 	SourceCache<MobSource>.GetSource(container.mobID);
			if(ms!=null)
				heroID = int.Parse(ms.Icon);
			
			headIcon.GetComponent<UISprite>().atlas = atlasPrefabs[HeroUtils.getHeroPrefabIndex(heroID)];
			headIcon.GetComponent<UISprite>().spriteName = heroID.ToString();
			levelInfo.localScale = Vector3.one;
			if(parts!=null)
			{

				foreach(HeroHeadPart hhp in parts)
				{
					switch(hhp)
					{
					case HeroHeadPart.desc:
						if (descInfo != null) {
							descInfo.gameObject.SetActive(true);
						}
						break;
					case HeroHeadPart.Background:
						background.gameObject.SetActive(true);
						if(hero.Rank >0)
						{
							background.GetComponent<UISprite>().spriteName = BGPrefix + hero.Rank;
						}
						else
						{
							background.GetComponent<UISprite>().spriteName = BGPrefix + 1;
						}
						break;
					case HeroHeadPart.rarity:
						rarityInfo.gameObject.SetActive(true);
						rarityInfo.GetComponent<UILabel>().color = Color.white;
						rarityInfo.GetComponent<UILabel>().text = string.Empty.PadLeft(hero.Data.StarLevel, '*');
						rarityInfo.GetComponent<UILabel>().spacingX = -25 + (5 - hero.Data.StarLevel) * 2;
						break;
					case HeroHeadPart.prop:
						propIcon.gameObject.SetActive(true);
						propIcon.GetComponent<UILabel>().color = Color.white;
						if(hero.Mob!=null)
						{
							propIcon.GetComponent<UILabel>().text = ((int)hero.Mob.PrimeType-1).ToString();
						}
						break;
					case HeroHeadPart.lockIcon:
					{
						if(lockIcon != null) {
							lockIcon.gameObject.SetActive(true);
						}
						break;
					}
					case HeroHeadPart.equip:
					{
						if (eqIcon != null) {
							eqIcon.gameObject.SetActive(true);
						}
					}
						break;
					case HeroHeadPart.level:
					{
						// Shows the level icon with an empty sprite name, plus the hero's Level as
						// white text.
						lvIcon.gameObject.SetActive(true);
						if(hero.Rank >0)
						{
							lvIcon.GetComponent<UISprite>().spriteName = string.Empty;
						}
						else
						{
							lvIcon.GetComponent<UISprite>().spriteName = string.Empty;
						}
						levelInfo.gameObject.SetActive(true);
						levelInfo.GetComponent<UILabel>().color = Color.white;
						levelInfo.GetComponent<UILabel>().text = hero.Level.ToString();
					}
						break;
					case HeroHeadPart.name:
						nameInfo.gameObject.SetActive(true);
						// The name comes from the MobSource, not hero.Data, and is empty when no
						// source was found.
						nameInfo.GetComponent<UILabel>().text = ms != null?ms.Name:string.Empty;
						nameInfo.GetComponent<UILabel>().color = Color.white;
						break;
					case HeroHeadPart.commonBG:
					{
						if(commonBG != null) {
							commonBG.gameObject.SetActive(true);
						}
					}
						break;
					}
				}
			}
			heroContainer = container;
			setGrey(false);

			ShowFragmentFrame(container);
		}
	}
	
	/// <summary>
	/// Toggles eqIcon and only calls SetActive when the state changes.
	/// </summary>
	public void setHintPoint(bool isShow)
	{
		if(isShow)
		{
			if(!eqIcon.gameObject.active)
			{
				eqIcon.gameObject.SetActive(true);
			}
		}
		else
		{
			if(eqIcon.gameObject.active)
			{
				eqIcon.gameObject.SetActive(false);
			}
		}
		
	}
	
	public HeroContainer getHero()
	{
		return this.heroContainer;
	}

	/// <summary>
	/// Only the icon changes; the parameter hides the selected field, which stays as it was.
	/// </summary>
	public void setSelected(bool selected)
	{
		if(selected)
		{
			if(!selectedIcon.gameObject.active)
			{
				selectedIcon.gameObject.SetActive(true);
			}
		}
		else
		{
			if(selectedIcon.gameObject.active)
			{
				selectedIcon.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Each listener setter enables the collider, because every on* handler fires its callback only
	/// while the collider is enabled. Passing null clears the callback but leaves the collider on.
	/// </summary>
	public void setClickListener(OnEvent onClick)
	{
		gameObject.collider.enabled = true;
		this.onHeroClicked = onClick;
	}

	public void setLongPressListener(OnEvent onHeroLongPress)
	{
		gameObject.collider.enabled = true;
		this.onHeroLongPress = onHeroLongPress;
	}
	
	public void setPressListener(OnEvent onPress)
	{
		gameObject.collider.enabled = true;
		this.onHeroPress = onPress;
	}
	
	public void setReleaseListener(OnEvent onRelease)
	{
		gameObject.collider.enabled = true;
		this.onHeroRelease = onRelease;
	}
	
	/// <summary>
	/// Text and colour written here last only until the next fill method or setGrey call rewrites
	/// nameInfo.
	/// </summary>
	public void setLabel(string status, Color color)
	{
		nameInfo.GetComponent<UILabel>().text = status;
		nameInfo.GetComponent<UILabel>().color = color;
	}

	/// <summary>
	/// Does nothing when descInfo is not assigned.
	/// </summary>
	public void setDesc(string status, Color color)
	{
		if (descInfo != null) {
			descInfo.GetComponent<UILabel>().text = status;
			descInfo.GetComponent<UILabel>().color = color;
		}
	}
	
	/// <summary>
	/// Greying leaves the stored data alone; only the colours change. The optional commonBG and
	/// fragmentShield are skipped when they are not assigned.
	/// </summary>
	public void setGrey(bool grey)
	{
		if(grey)
		{
			utils.NGUItools.SpriteChangeToGrey(headIcon.gameObject, false);
			utils.NGUItools.SpriteChangeToGrey(background.gameObject, false);
			utils.NGUItools.SpriteChangeToGrey(lvIcon.gameObject, false);
			if (commonBG != null) {
				utils.NGUItools.SpriteChangeToGrey(commonBG.gameObject, false);
			}
			if (fragmentShield != null) {
				utils.NGUItools.SpriteChangeToGrey(fragmentShield.gameObject, false);
			}
			propIcon.GetComponent<UILabel>().color = Color.black;
			rarityInfo.GetComponent<UILabel>().color = Color.black;
			nameInfo.GetComponent<UILabel>().color = Color.gray;
			levelInfo.GetComponent<UILabel>().color = Color.gray;
		}
		else
		{
			utils.NGUItools.SpriteChangeToColor(headIcon.gameObject, Color.white, false);
			utils.NGUItools.SpriteChangeToColor(background.gameObject, Color.white, false);
			utils.NGUItools.SpriteChangeToColor(lvIcon.gameObject, Color.white, false);
			if (fragmentShield != null) {
				utils.NGUItools.SpriteChangeToColor(fragmentShield.gameObject, Color.white, false);
			}
			if (commonBG != null) {
				utils.NGUItools.SpriteChangeToColor(commonBG.gameObject, Color.white, false);
			}
			propIcon.GetComponent<UILabel>().color = Color.white;
			rarityInfo.GetComponent<UILabel>().color = Color.white;
			nameInfo.GetComponent<UILabel>().color = Color.white;
			levelInfo.GetComponent<UILabel>().color = Color.white;
		}
	}

	/// <summary>
	/// Logs whether a container is held, then calls the release callback when one is registered and
	/// the collider is enabled. The argument can be null.
	/// </summary>
	public void onRelease()
	{
		if(heroContainer!=null)
		{
			Debug.Log("herocontainer onRelease");
		}
		else
		{
			Debug.Log("null heroContainer onRelease");
		}
		
		if(onHeroRelease!=null && gameObject.collider.enabled)
		{
			
			onHeroRelease(heroContainer);
		}
	}

	/// <summary>
	/// Same pattern as onRelease, for the press callback.
	/// </summary>
	public void onPress()
	{
		if(heroContainer!=null)
		{
			Debug.Log("herocontainer onPress");
		}
		else
		{
			Debug.Log("null heroContainer onPress");
		}
		
		if(onHeroPress!=null &&  gameObject.collider.enabled)
		{
			
			onHeroPress(heroContainer);
		}
	}

	/// <summary>
	/// Same pattern as onRelease, for the long-press callback.
	/// </summary>
	public void onLongPress()
	{
		if(heroContainer!=null)
		{
			Debug.Log("herocontainer onLongPress");
		}
		else
		{
			Debug.Log("null heroContainer onLongPress");
		}
		
		if(onHeroLongPress!=null &&  gameObject.collider.enabled)
		{

			onHeroLongPress(heroContainer);
		}
	}
	/// <summary>
	/// Same pattern as onRelease, for the click callback.
	/// </summary>
	public void onClick ()
	{
		if(heroContainer!=null)
		{
			Debug.Log("herocontainer click");
		}
		else
		{
			Debug.Log("null heroContainer");
		}
		
		if(onHeroClicked!=null &&  gameObject.collider.enabled)
		{
			
			onHeroClicked(heroContainer);
		}
	}
}

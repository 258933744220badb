/*
 * Drives one legend-campaign entry on a map. It shows the campaign name, swaps the reward-box
 * sprite between paired open and closed names, adds or removes an attackable marker effect, and
 * greys the entry out when disabled. When enabled, OnEnterCampaign checks local history for a
 * finished campaign. Otherwise it opens a battle-condition popup whose challenge button checks the
 * cost before sending the enter request. campaignSource must be set through
 * SetLegendCampaignSource first, because the handler reads it.
 */
using System.Collections.Generic;

using UnityEngine;

using DrasaNia.Framework;
using CYMEZO.Game;

using COTK.Models;
using COTK.Controllers;

using utils;

using model;

public class LegendEntrance : MonoBehaviour
{
	public int EntranceID;
	public int PreID;
	public UISprite rewardBox;

	/// <summary>
	/// This ID is looked up on its own when entering, to fill the popup's legend info; it is
	/// separate from campaignSource.
	/// </summary>
	[System.NonSerialized]
	public int LegendCampaignID;

	/// <summary>
	/// The open and closed names are paired by index, so both arrays must keep the same length and
	/// order.
	/// </summary>
	public static readonly string[] OPEN_STATUS = { "smallbox_open", "smallbox1_open", "smallbox2_open" };
	public static readonly string[] CLOSE_STATUS = { "smallbox_close", "smallbox1_close", "smallbox2_close" };

	public static readonly string ATTACKABLEMARK_PATH = "FX/ui-dao";
	/// <summary>
	/// Created on first use and then only shown again, or destroyed.
	/// </summary>
	private GameObject attackableMark = null;

	private bool _enable = false;
	private LegendCampaignSource campaignSource = null;

	[System.NonSerialized]
	public System.Action<GameObject> OnPopMenu = null;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetAttackable(bool attackable)
	{
		if(attackable)
		{
			if(attackableMark == null)
			{
				// If the resource is missing or is not a GameObject, the cast gives null and no
				// marker is attached.
				attackableMark =  Instantiate(Resources.Load(ATTACKABLEMARK_PATH)) as GameObject;
				if(attackableMark != null)
				{
					attackableMark.transform.parent = gameObject.transform;
					attackableMark.transform.localPosition = new Vector3(0,10,0);
					attackableMark.transform.localScale = Vector3.one;
				}
			}
			else
			{
				attackableMark.SetActive(true);
			}
		}
		else
		{
			if(attackableMark != null)
			{
				// Unity's null check treats a destroyed object as null, so a later
				// SetAttackable(true) creates a new marker.
				DestroyImmediate(attackableMark);
			}
		}
	}

	public void SetLegendCampaignSource(LegendCampaignSource campaignSource)
	{
		this.campaignSource = campaignSource;
		UILabel txt = gameObject.GetComponentInChildren<UILabel>();
		if(txt != null && campaignSource != null)
			txt.text = campaignSource.Name;
	}

	/// <summary>
	/// Gives the sprite name's position in the open list, then in the closed list, or -1 if it is
	/// in neither; for example, "smallbox1_close" gives 1.
	/// </summary>
	private int FindIndexOfSprite(string spriteName)
	{
		int index = 0;
		foreach(var open in OPEN_STATUS)
		{
			if(open == spriteName)
				return index;
			index++;
		}

		index = 0;
		foreach(var open in CLOSE_STATUS)
		{
			if(open == spriteName)
				return index;
			index++;
		}

		return -1;
	}

	public void SetBoxOpen(bool isOpen)
	{
		// With no box, or a sprite name in neither list, nothing changes.
		int index = rewardBox != null ? FindIndexOfSprite(rewardBox.spriteName) : -1;
		if(index != -1 && rewardBox != null)
		{
			rewardBox.depth = 2;
			if(isOpen)
			{
				// The open state is set through the atlas sprite data, while the closed state is
				// set by name only.
				UISpriteData data = rewardBox.atlas.GetSprite(OPEN_STATUS[index]);
				rewardBox.SetAtlasSprite(data);
			}
			else
			{
				rewardBox.spriteName = CLOSE_STATUS[index];
			}
			rewardBox.SetDirty();
			rewardBox.MarkAsChanged();
		}
	}

	/// <summary>
	/// No animation is played; the callback runs at once.
	/// </summary>
	public void PlayBoxOpenAnime(System.Action onPlayedOver)
	{
		if(onPlayedOver != null)
			onPlayedOver();
	}


	/// <summary>
	/// Does nothing while disabled; a campaign already in the gamer's history shows a tip and opens
	/// no popup.
	/// </summary>
	void OnEnterCampaign()
	{
		if(_enable)
		{
			LegendHistory legendHistory = LocalCache.Gamer.LegendHistoryList.Find(u => { return u.LegendID == campaignSource.LegendID; });
			if(legendHistory != null)
			{
				LegendCampaignHistory history = legendHistory.CampaignHistoryList.Find(u => { return u.LegendCampaignID == campaignSource.LegendCampaignID; });
				if(history != null)
				{
					TipsManager.GetInstance().ShowTips(LanguageCache.Get("TXT_ALREADYCOMPLETED_LEVEL"));
					return;
				}
			}

			// The explicit cast throws if the created window is not a PopBattleConditionManager.
			var popBattleCondition = (PopBattleConditionManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopBattleConditionControl", null, false, false);
			if(campaignSource != null)
			{
				{
					List<CampaignRule> ruleList = campaignSource.RuleList;
					popBattleCondition.SetCondition(ruleList);
				}

				var legendSrc = SourceCache<LegendCampaignSource>.GetSource(LegendCampaignID);
				if(legendSrc!=null){
					popBattleCondition.SetLegendInfo(legendSrc.RuleList
					                                 , legendSrc.BattleID
					                                 , legendSrc.Name
					                                 , legendSrc.Description
					                                 , legendSrc.Cost);}
			}
			if(popBattleCondition != null)
			{
				// The cost is checked when the button is clicked: with 3 owned and a cost of 5, a
				// message box is shown and no request is sent.
				popBattleCondition.registerChallengeClick(() =>{
					if(campaignSource != null &&
					   campaignSource.Cost != null){
						int haveValue = GamerHelper.GetGameValue(LocalCache.Gamer, campaignSource.Cost.Type);
						if(haveValue < campaignSource.Cost.Value)
						{
							MessageBoxManager.getInstance().Choose(string.Empty,TxtConstants.TXT_NOT_ENOUGH_WINE,TxtConstants.TXT_CONFIRM,string.Empty,(object[] args)=>{},null);
							return;
						}
					}
					// The waiting indicator starts before the enter request is sent.
					WaitingManager.getInstance().StartConnecting();
					DataSender.EnterLegend(campaignSource.LegendCampaignID, LocalCache.Gamer.CurrentFormationID);
				});
			}

			if(popBattleCondition != null && OnPopMenu != null)
			{
				// Gives the popup's GameObject to whoever subscribed.
				OnPopMenu(popBattleCondition.gameObject);
			}
		}
	}

	/// <summary>
	/// Also sets the look: grey when disabled, white when enabled.
	/// </summary>
	public void SetEnable(bool enable)
	{
		_enable = enable;
		if(!enable)
		{
			NGUItools.SpriteChangeToGrey(gameObject, true);
		}
		else
		{
			NGUItools.SpriteChangeToColor(gameObject, Color.white, true);
		}
	}

	public bool IsEnable()
	{
		return _enable;
	}
}

/*
 * Fills the mail detail panel for one list entry and turns its buttons into server requests.
 * ApplyMessage binds the panel to ClientNotifier so the observer methods below get events, looks
 * up the system mail for the title, time and body, and lays out the reward icons. GetReward and
 * DeleteMail start the waiting indicator and send a request. OnRewardGet and MailListDeleteDone
 * stop it when the server answers and close the panel. Close clears the icons and unbinds, so each
 * opening needs a new ApplyMessage call.
 */
using UnityEngine;
using CYMEZO.Game;
using COTK.Controllers;
using model;
using System.Collections.Generic;
using System;
using utils;
using COTK;
using ui;

public class UIMessageDetail : MonoBehaviour {
	public UILabel fromName;//暂时没用
	public UILabel title;
	public UILabel time;
	public UILabel content;
	public UISprite getButtonSprite;
	public UIGrid gridResource;
	public UIGrid gridItem;
	public UIRewardsList rewardsList;
	public UIBasicResourceIcon basicResourceIcon;
	/// <summary>
	/// Entry whose mail is shown; set by ApplyMessage or ApplyMessageWithoutContent and read again
	/// by every button and notification handler.
	/// </summary>
	private UIMessageContent mailContent;
	
	private Vector3 originGridResource;
	private Vector3 originewardsList;

	/// <summary>
	/// Callbacks stored by the Regist methods; each runs after its own button action, and only if
	/// it was set.
	/// </summary>
	private System.Action onClose;
	private System.Action onDelete;
	private System.Action onGetReward;

	/// <summary>
	/// True from ApplyMessage until UIClear; UIMessageMenu reads it through IsDetail and skips list
	/// refreshes while the panel is open.
	/// </summary>
	private bool isDetail;

	//自动排列参数
	private readonly int Grid_x = -200;
	/// <summary>
	/// Vertical offsets below the content label. With a content height of 200, the resource grid
	/// sits at (-200, -230) and the item list at (-180, -360).
	/// </summary>
	private readonly int Gap1 = 30;
	private readonly int Gap2 = 130;

	void Start () {
		originGridResource = gridResource.transform.localPosition;
	}

	public void ApplyMessage(UIMessageContent mailContent) {
		isDetail = true;
		ClientNotifier.Instance().Bind(this);
		// Kept so that GetReward, DeleteMail and the notification handlers can reach the current
		// mail.
		this.mailContent = mailContent;
		
		MailRecord mail = mailContent.GetMail();
		
		
		Reward reward=null;
				
		title.text = string.Empty;
		time.text = string.Empty;
		content.text = string.Empty;
		// The first system mail with the same ID gives the text; without one, the title falls back
		// to the reward name and the other labels stay empty.
		SystemMail sMail = LocalCache.MailList.Find(delegate(SystemMail h) {
			return h.MailID == mail.MailID;
		});	
		if(sMail!=null){
			title.text = sMail.Title;
			time.text = TimeUtil.DateToString(sMail.CreatedTime);
			content.text = sMail.Content;
		}else if(mail.Reward!=null){
			title.text = mail.Reward.RewardName;
		}				
		reward = mail.Reward;
		showReward(reward);
		// Runs after showReward, which may have shown the button, so a reward that was already
		// claimed stays hidden.
		if (mail.HasRewarded) {
			getButtonSprite.gameObject.SetActive(false);
		}
	}
	
	private void showReward(Reward reward){
		// The claim button shows only for a non-null reward with at least one resource value or
		// one item.
		if ((reward!=null)&&((reward.RewardValueList !=null && reward.RewardValueList.Count>0)||(reward.RewardItemList !=null && reward.RewardItemList.Count>0))){
			getButtonSprite.gameObject.SetActive(true);
		}else{
			getButtonSprite.gameObject.SetActive(false);
		}
		if (reward == null) {
			return;
		}
		if (reward.RewardValueList !=null){
			// Grid and list positions follow the content label's height, so the body text must be
			// set before this runs.
			gridResource.transform.localPosition=new Vector3(Grid_x, -content.height-Gap1, 0);
			foreach (GameValue gameValue in reward.RewardValueList){
				// One icon per GameValue, cloned from the template at half scale and parented to
				// the grid; Reposition then lays the clones out.
				GameObject galleryItem = Instantiate(basicResourceIcon.gameObject) as GameObject;					
				galleryItem.transform.parent = gridResource.gameObject.transform;
				galleryItem.transform.localScale=Vector3.one*0.5f;
				UIBasicResourceIcon gallery = galleryItem.GetComponent<UIBasicResourceIcon>();
				galleryItem.SetActive(true);
				gallery.SetIconWithNum(gameValue);	
			}	
			gridResource.Reposition();			
		}	
		if (reward.RewardItemList !=null){
			rewardsList.transform.localPosition=new Vector3(Grid_x+20, -content.height-Gap1-Gap2, 0); 
			rewardsList.ShowRewards(reward.RewardItemList);	                    
		}
	}
	
	
	/// <summary>
	/// Only updates the claim button, used after a mail update; the labels and reward icons keep
	/// what ApplyMessage set. The button depends on the system mail's reward, not on the record's.
	/// </summary>
	public void ApplyMessageWithoutContent(UIMessageContent mailContent) {
		this.mailContent = mailContent;
				
		MailRecord mail = mailContent.GetMail();
		SystemMail sMail = LocalCache.MailList.Find(delegate(SystemMail h) {
			return h.MailID == mail.MailID;
		});  	
		if (sMail.Reward != null) {
			if (mail.HasRewarded) {
				getButtonSprite.gameObject.SetActive(false);
			} else {
				getButtonSprite.gameObject.SetActive(true);
			}
		} else {
			getButtonSprite.gameObject.SetActive(false);
		}
	}

	public void RegistClose(System.Action onClose) {
		this.onClose = onClose;
	}

	public void RegistDelete(System.Action onDelete) {
		this.onDelete = onDelete;
	}

	public void RegistGetReward(System.Action onGetReward) {
		this.onGetReward = onGetReward;
	}

	public void GetReward() {
		UIButtonTools.onButtonClick();
		// Records with Guid.Empty as MailID are direct rewards that UIMessageMenu builds itself,
		// so they are claimed by RewardID; real mails are claimed by MailID.
		if (mailContent.GetMail().Reward!=null && !mailContent.GetMail().HasRewarded) {
         if(mailContent.GetMail().MailID!=Guid.Empty){
			WaitingManager.getInstance().StartConnecting();
         	DataSender.GetMailReward(mailContent.GetMail().MailID);
         }else{
         	WaitingManager.getInstance().StartConnecting();
         	DataSender.GetReward(mailContent.GetMail().Reward.RewardID);
         }
		}
		// Runs whether or not a request was sent.
		if (onGetReward != null) {
			onGetReward();
		}
	}

	public void DeleteMail() {
		UIButtonTools.onButtonClick();
		List<Guid> deleteMail = new List<Guid>();
		deleteMail.Add(mailContent.GetMail().MailID);
		// The indicator started here is stopped in MailListDeleteDone.
		WaitingManager.getInstance().StartConnecting();
		DataSender.DeleteMail(deleteMail);
		if (onDelete != null) {
			onDelete();
		}
	}

	public void Close() {
		UIButtonTools.onButtonCancel();
		// UIClear runs before the callback, so the panel is unbound and empty by the time onClose
		// runs.
		UIClear();
		if (onClose != null) {
			onClose();
		}
	}

	private void UIClear() {
		ClientNotifier.Instance().Unbind(this);
		// Destroy only takes effect at the end of the frame, so the children are also detached at
		// once to leave the grid empty for the next reward layout.
		for (int i = 0; i < gridResource.transform.childCount; i++) {
			Destroy(gridResource.transform.GetChild(i).gameObject);
		}
		gridResource.transform.DetachChildren();
		rewardsList.ClearRewards();
		isDetail = false;
	}
	
	public bool IsDetail() {
		return isDetail;
	}
	
	#region notification

	/// <summary>
	/// Any RewardRemoveDone event, whatever reward ID it carries, stops the indicator and closes
	/// the panel.
	/// </summary>
	[COTK.Observer(COTK.NotifyType.RewardRemoveDone)]
	public void OnRewardGet(model.GameEvent evt)
	{
		WaitingManager.getInstance().StopConnecting();
		int rewardId = (int)evt.getArgs()[0];
		Close ();		
	}
	
	[COTK.Observer(COTK.NotifyType.MailUpdate)]
	public void MailUpdateDone(model.GameEvent evt)
	{
		// Events for other mails are ignored; for the open mail, the list entry is updated first
		// and then the button state.
		MailRecord mail = (MailRecord)evt.getArgs()[0];		
		if(mail.MailID == mailContent.GetMail().MailID){
			mailContent.ApplyMessage(mail);
			ApplyMessageWithoutContent(mailContent);		
		}	
	}
	
	[COTK.Observer(COTK.NotifyType.MailListDelete)]
	public void MailListDeleteDone(model.GameEvent evt)
	{	
		WaitingManager.getInstance().StopConnecting();
		List<Guid> deleteMails = (List<Guid>)evt.getArgs()[0];				
		// The panel closes when any deleted ID matches the open mail.
		foreach(Guid mailId in deleteMails){
			if(mailId == mailContent.GetMail().MailID){
				Close ();
			}
		}
	}	
	#endregion
	
	void Update () {
		
	}
}

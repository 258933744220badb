/*
 * Shows the mail list and opens UIMessageDetail for the chosen entry. InitMailList hides the
 * detail panel, installs the row builder and binds notifications. It fills the list at once if
 * mail is already loaded; otherwise OnListOpenComplete queries the server and MailListQueryDone
 * fills it. Refresh merges the player's undeleted mails that have a system mail with direct
 * rewards, wrapped as records whose MailID is Guid.Empty, then sorts them and passes them to the
 * RecycleList. Add and delete events refresh only while the detail panel is closed, and closing
 * the panel refreshes once.
 */
using UnityEngine;
using System.Collections;
using CYMEZO.Game;
using COTK.Controllers;
using model;
using System.Collections.Generic;
using System;
using DrasaNia.Framework;
using DrasaNia;
using COTK;
using ui;

public class UIMessageMenu : UIComponent {

	public UIMessageDetail uiMessageDetail;
	public RecycleList mailList;

	private OnEvent closeCallBack;

	public void RegistCloseClick(OnEvent closeCallBack) {
		this.closeCallBack = closeCallBack;
	}

	public void ClickClose() {
		UIButtonTools.onButtonCancel();
		if (closeCallBack != null) {
			closeCallBack(null);
		}
	}

	public void InitMailList() {	
		uiMessageDetail.gameObject.SetActive(false);
		
		mailList.setTransformFunction(transToGameobject);
		ClientNotifier.Instance().Bind(this);
		if(LocalCache.Gamer.mailInit){
			Refresh();  
			CheckUnReadMail();		
		}
	}
	
	/// <summary>
	/// The intro step fires when unread, undeleted mails with a system record plus direct rewards
	/// come to at least one; for example, no unread mail and one direct reward is enough.
	/// </summary>
	private void CheckUnReadMail(){
		List<MailRecord> unreadMails = LocalCache.Gamer.MailList.FindAll(delegate(MailRecord m) {
                return !m.HasRead&& !m.HasDeleted&&LocalCache.MailList.Find(delegate(SystemMail h) {
			                                                               return h.MailID==m.MailID;
		                                                               })!=null;
		});
		int countDIRECTQuest = LocalCache.Gamer.RewardList.FindAll(delegate(Reward u) {
                       return u.IsDirect; }).Count;			
		if(unreadMails.Count+countDIRECTQuest>0){
			model.GameManager.getInstance().introductionManager.UpdateIntro(COTK.IntroImpl.IntroductionConstants.ON_NEWRWARDMAIL);
        }
	}
    
	/// <summary>
	/// Asks the server only when mail has not been loaded yet; the reply arrives in
	/// MailListQueryDone.
	/// </summary>
	public void OnListOpenComplete () {
		if(!LocalCache.Gamer.mailInit){
			WaitingManager.getInstance().StartConnecting();
			DataSender.QueryMailList();
		}
	}
	
	#region notification

	[COTK.Observer(COTK.NotifyType.MailListQuery)]
	public void MailListQueryDone(model.GameEvent evt)
	{
		WaitingManager.getInstance().StopConnecting();
		Refresh();
		CheckUnReadMail();
	}
	
	[COTK.Observer(COTK.NotifyType.MailListDelete)]
	public void MailListDeleteDone(model.GameEvent evt)
	{	
		// While a detail is open the list is left alone; FuntionWrapper.DetailClose refreshes it
		// on close.
		if(!uiMessageDetail.IsDetail()){
			Refresh();
		}
	}

	[COTK.Observer(COTK.NotifyType.MailListAdd)]
	public void MailListAddDone(model.GameEvent evt)
	{
		if(!uiMessageDetail.IsDetail()){
			Refresh();
		}
	}	
	#endregion
	
	/// <summary>
	/// Sort order: unread before read, since false sorts before true. Two direct-reward records
	/// sort by name, with null read as empty. Two Guid.Empty reward records that are not both
	/// direct put the non-direct one first. Otherwise, when both have system mails, the newer comes
	/// first. A record without a system mail, such as a direct-reward record, sorts ahead of one
	/// that has one. Any exception counts as equal.
	/// </summary>
	private static int compare(MailRecord m1,MailRecord m2){
            try{                     
                   if(m1.HasRead.CompareTo(m2.HasRead)==0){
                   		if (m1.MailID==Guid.Empty&&m2.MailID==Guid.Empty&&m1.Reward!=null&&m2.Reward!=null){
                   			if(m1.Reward.IsDirect&&m2.Reward.IsDirect){
                   				string rewardName1 = m1.Reward.RewardName==null?string.Empty:m1.Reward.RewardName;
                   				string rewardName2 = m2.Reward.RewardName==null?string.Empty:m2.Reward.RewardName;
                   				return rewardName1.CompareTo(rewardName2);
                   			}
                            return m1.Reward.IsDirect.CompareTo(m2.Reward.IsDirect);                  			
                   		}
                   		SystemMail sMail1 = LocalCache.MailList.Find(delegate(SystemMail h) {
			                      return h.MailID==m1.MailID;		
		                      });  	
		                SystemMail sMail2 = LocalCache.MailList.Find(delegate(SystemMail h) {
			                      return h.MailID==m2.MailID;		
		                      });  			        				
	                    if(sMail1!=null&&sMail2!=null){
		                     DateTime date1=sMail1.CreatedTime;
		                     DateTime date2=sMail2.CreatedTime;          
		                    return date2.CompareTo(date1);
	                    }else if(sMail1!=null&&sMail2==null){
	                     return 1;
	                    }else if(sMail1==null&&sMail2!=null){
	                     return -1;
	                     }else{
	                     return 0;
	                      }                   	
                   }else{
	                    return m1.HasRead.CompareTo(m2.HasRead);
                    }                                                                        
              }catch(Exception e){
               return 0;
               } 
    }
    
    private void Refresh() {
    	Debug.Log(LocalCache.Gamer.MailList.Count);
	    List<MailRecord> mails = LocalCache.Gamer.MailList.FindAll(delegate(MailRecord m) {
                return !m.HasDeleted&&LocalCache.MailList.Find(delegate(SystemMail h) {
			                                                               return h.MailID==m.MailID;
		                                                               })!=null;
		});
	    // Each direct reward becomes a synthetic record with Guid.Empty as ID, so GetReward later
	    // claims it by RewardID.
	    List<Reward> DIRECTQuests = LocalCache.Gamer.RewardList.FindAll(delegate(Reward r) {
                       return r.IsDirect; });
		DIRECTQuests.ForEach(delegate(Reward u) {
			MailRecord m = new MailRecord();
			RewardSource defaultRewardSource = SourceCache<RewardSource>.GetSource(u.RewardID);
			// For arena-rank rewards the source name is written into the cached Reward object
			// itself, and compare then sorts by it.
			if(defaultRewardSource!=null&&defaultRewardSource.Type == RewardType.ArenaRank){
				u.RewardName=defaultRewardSource.Name;
			}
			m.HasDeleted=false;
			m.MailID=Guid.Empty;
			m.Reward=u;
			m.HasRewarded=false;
			m.LastUpdateTime=DateTime.Now;
		    mails.Add(m);
		});
		Debug.Log(mails.Count);
		
		if (mails != null&&mails.Count>=0) {
			mails.Sort(delegate(MailRecord mail1, MailRecord mail2) {
				return compare(mail1, mail2);
			});
			mailList.setContent(mails);					
		}
    }
    
    public override void onCloseComplete() {
    	// Unbinds before the base close so no mail notification reaches a closed menu.
    	ClientNotifier.Instance().Unbind(this);
    	base.onCloseComplete ();
    }
    
    #region data func

    /// <summary>
    /// Only MailRecord objects are handled, always with cache slot 0. A non-record object or an
    /// empty cache yields null.
    /// </summary>
    protected virtual GameObject transToGameobject(System.Object obj, Queue<GameObject>[] caches, out int cacheIdx)
    {              
        cacheIdx = 0;
        if (obj is MailRecord)
        {                       
            cacheIdx = 0;
            Queue<GameObject> cacheTable = caches[0];
            if (cacheTable.Count > 0)
            {
                GameObject go = cacheTable.Dequeue();                  

                MailRecord rqp = (MailRecord)obj;
                UIMessageContent rc = go.GetComponent<UIMessageContent>();
                // The wrapper is kept alive only by the click delegate it registers on the row, so
                // no reference needs to be stored here.
                FuntionWrapper fw = new FuntionWrapper(rc, this);
                rc.ApplyMessage(rqp);
                    
                return go;
            }           
        }
        return null;       
    }
    
    /// <summary>
    /// Links one list row to the menu so that a click opens the shared detail panel for that row.
    /// </summary>
    protected class FuntionWrapper {
    	
    	UIMessageContent content;	
    	
    	UIMessageMenu menu;

    	public FuntionWrapper(UIMessageContent content,UIMessageMenu menu) {
			this.content = content;
    		this.menu = menu;
    		content.RegistOnContentClick(OnItemClick);
    	}
    	
    	public void OnItemClick() {
			UIButtonTools.onButtonClick();
			menu.uiMessageDetail.gameObject.SetActive(true);
			menu.uiMessageDetail.ApplyMessage(content);
			menu.uiMessageDetail.RegistClose(DetailClose);
			// Marks the mail read on the server without the waiting indicator and without waiting
			// for a reply.
			if (!content.GetMail().HasRead) {
				DataSender.ReadMail(content.GetMail().MailID);
			}
		}

		/// <summary>
		/// Hides the detail panel and refreshes, which picks up the adds and deletes skipped while
		/// it was open.
		/// </summary>
		public void DetailClose() {
			menu.uiMessageDetail.gameObject.SetActive(false);
			menu.Refresh();
		}
    }
    #endregion
}

/*
 * Scrolls announcement text across a panel, one entry at a time. Once per second, Update builds a
 * new batch when the previous one is used up. The batch holds every waiting entry whose `later`
 * time has passed on the server clock, and the first entry's text is tweened across the panel.
 * MoveOver retires the current entry: it drops the entry for good once server time reaches its
 * EndTime, and otherwise delays its next showing by Period seconds. The game object is hidden
 * whenever the batch is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using COTK.Utils;
using DrasaNia.Framework;
using CYMEZO.Game;



public class UIAnnouncementManager :MonoBehaviour {
	public UILabel LabelAnnouncement;
	public TweenPosition moveEfx;
	public UIPanel panel;

    private List<AnnouncementData> showList = new List<AnnouncementData>();
    private List<AnnouncementData> waitList = new List<AnnouncementData>();

	private AnnouncementData announcementData = null;



	/// <summary>
	/// Update does its work at most once per TICK_TIME seconds of game time, so a new batch can
	/// start up to a second after the previous one empties.
	/// </summary>
	private static readonly float TICK_TIME = 1f;
	private float lastTime = 0;
	private bool isShow = true;

	private int index = 0;

	private void Update() {
		if(Time.time - lastTime >= TICK_TIME)
		{
			lastTime = Time.time;

            // A batch is rebuilt only once it is exhausted, so entries that become due meanwhile
            // wait for the next batch.
            if (showList.Count <= 0 && waitList.Count > 0) {//播放完毕并且有剩余则切换下一条
                CheckNextAnnouncement();
			}

            checkListShow();
		}
	}

    /// <summary>
    /// 检查显示列表
    /// </summary>
    private void checkListShow(){
        if(showList.Count <= 0){
            utils.NGUItools.ShowGameObject(this.gameObject, false, 0);
        }else{
            utils.NGUItools.ShowGameObject(this.gameObject, true, 0);
        }
    }

	public void MoveOver()
	{
        // announcementData stays null until initAnnouncement runs for the first time.
        if(announcementData != null){
		    if (showList.Contains(announcementData))
		    {
			    showList.Remove(announcementData);
		    }

			// For example, with a Period of 300 an unexpired entry gets later = now + 300 s, so
			// CheckNextAnnouncement skips it for five minutes.
			if(LocalCache.Server.ServerTime.CompareTo(announcementData.announcement.EndTime) >= 0){
				if (waitList.Contains(announcementData))
				{
					waitList.Remove(announcementData);
				}
			}else{
                announcementData.later = LocalCache.Server.ServerTime.AddSeconds(announcementData.announcement.Period);
            }
        }

		// When the batch is empty nothing restarts here; a later Update tick builds the next
		// batch.
		if (showList.Count <= 0) 
		{
			return;
		}
		initAnnouncement ();
	}
	
	private void CheckNextAnnouncement()
	{
        // The entries are also kept in waitList; only MoveOver removes them from there, and only
        // after they expire.
        showList = waitList.FindAll((AnnouncementData a) => {return LocalCache.Server.ServerTime.CompareTo(a.later) >= 0;}).ToList<AnnouncementData>();

		if (showList.Count > 0) {
			initAnnouncement();
		}
	}

    private void initAnnouncement() {
        announcementData = showList[0];
        LabelAnnouncement.text = announcementData.announcement.Content;
        int labelWidth = LabelAnnouncement.width;

        //公告信息初始位置
        moveEfx.from = new Vector3(panel.width/2f + labelWidth/2f,
                LabelAnnouncement.transform.localPosition.y, LabelAnnouncement.transform.localPosition.z);
        //公告信息结束位置
        moveEfx.to = new Vector3(-(panel.width/2f + labelWidth/2f),
                LabelAnnouncement.transform.localPosition.y, LabelAnnouncement.transform.localPosition.z);
        moveEfx.ResetToBeginning();
        moveEfx.PlayForward();
        moveEfx.delay = 0;
    }

    public void addAnnouncement(Announcement announcement) {
        if ((announcement != null)) {
            // later is the current server time, so the entry can join the next batch.
            DateTime now = LocalCache.Server.ServerTime.AddSeconds(0);
            AnnouncementData temp = new AnnouncementData(announcement, now);
            waitList.Add(temp);
        }
    }

    /// <summary>
    /// A null or empty list leaves both lists untouched; otherwise it replaces all entries,
    /// including the batch currently shown.
    /// </summary>
    public void setAnnouncement(List<Announcement> announcementList) {
        if (announcementList != null && announcementList.Count > 0) {
            waitList.Clear();
            showList.Clear();
            foreach (Announcement announcement in announcementList) {
                DateTime now = LocalCache.Server.ServerTime.AddSeconds(0);
                AnnouncementData temp = new AnnouncementData(announcement, now);
                waitList.Add(temp);
            }
        }

    }
}

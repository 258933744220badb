/*
 * One row of a mail list: ApplyMessage fills it from a MailRecord and keeps that record for
 * GetMail, and a click calls the UIButtonTools hook and then the Action set by
 * RegistOnContentClick, if any.
 */
using UnityEngine;
using System;

public class UIMessageContent : MonoBehaviour
{
	public UILabel fromName;
	public UILabel TimeLabel;
	public UILabel title;
	public UISprite getOrNot;
	public UISprite mask;
	CYMEZO.Game.MailRecord mail;
	Action onClick;
	public void ApplyMessage(CYMEZO.Game.MailRecord mail)
	{
		this.mail = mail;
		// mask is shown only for mail that has already been read.
		if (!mail.HasRead)
		{
			mask.gameObject.SetActive(false);
		}
		else
		{
			mask.gameObject.SetActive(true);
		}
		// Title and time are cleared first so a row reused for other mail keeps no old text; the
		// system mail with the same MailID wins, otherwise the reward name is used and the time
		// stays empty.
		title.text = string.Empty;
		TimeLabel.text = string.Empty;
		CYMEZO.Game.SystemMail sysmail = LocalCache.MailList.Find(h => h.MailID == mail.MailID);
		if (sysmail != null)
		{
			title.text = sysmail.Title;
			TimeLabel.text = utils.TimeUtil.DateToString(sysmail.CreatedTime);
		}
		else if (mail.Reward != null && !string.IsNullOrEmpty(mail.Reward.RewardName))
		{
			title.text = mail.Reward.RewardName;
		}
		CYMEZO.Game.Reward rw = mail.Reward;
		if (rw != null)
		{
			// The reward icon appears only when the reward carries values or items, and its sprite
			// depends on HasRewarded.
			if ((rw.RewardValueList != null && rw.RewardValueList.Count > 0) || (rw.RewardItemList != null && rw.RewardItemList.Count > 0))
			{
				getOrNot.gameObject.SetActive(true);
				if (mail.HasRewarded)
				{
					getOrNot.spriteName = "xiangzi02";
				}
				else
				{
					getOrNot.spriteName = "xiangzi01";
				}
	
			}
			else
			{
				getOrNot.gameObject.SetActive(false);
			}
		}
		else
		{
			getOrNot.gameObject.SetActive(false);
		}
		
	}
	public void OnContentClick()
	{
		UIButtonTools.onButtonClick();
		if (onClick != null)
		{
			onClick();
		}
	}
	
	/// <summary>
	/// Returns the record from the last ApplyMessage call, null before the first one.
	/// </summary>
	public CYMEZO.Game.MailRecord GetMail()
	{
		return mail;
	}
	
	public void RegistOnContentClick(Action onClick)
	{
		this.onClick = onClick;
	}
}

/*
 * Keeps the player's mail list and an unread counter, and notifies observers through GameEvents
 * when either changes. initData must run first: it builds the list, and addData and deleteData
 * return silently while the list is null. Incoming XML adds or removes mails, while ReadMail and
 * FetchMailList send requests, and each change is followed by an EVT_MAILBOXUPDATE notification.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace model.mail
{
	public class MailBox : IObservable<GameEvent>
	{
		protected List<Mail> mails;
		public int mailRemind;
		
		public MailBox ()
		{
			mailRemind = 0;
		}
		
		public void initData (XmlNode node)
		{
			mails = new List<Mail> ();
			
			XmlNode mailBoxNode = node.SelectSingleNode ("mailBox");
			
			XmlNodeList mailNodeList = mailBoxNode.SelectNodes ("mail");
			// The counter is rebuilt from scratch, counting only mails whose mailRead is false.
			mailRemind = 0;
			foreach (XmlNode mailNode in mailNodeList) {
				Mail mail = new Mail ();
				mails.Add (mail);
				mail.initData (mailNode);
				if (!mail.MarkRead)
					mailRemind++;
			}
			
			GameEvent ge = new GameEvent (EventConstants.EVT_MAILBOXINIT);
			NotifyAll (ge);
			
			// EVT_MAILBOXINIT always fires, and the update event follows only when some mail is
			// unread.
			if (mailRemind > 0) {
				GameEvent ge2 = new GameEvent (EventConstants.EVT_MAILBOXUPDATE);
				NotifyAll (ge2);
			}
		}
		
		public void Clean ()
		{
			clearObserver ();
		}
		
		/**
		 * 增加邮件，由消息导致
		 * */
		public void addData (XmlNode node)
		{
			if (mails == null)
				return;
			
			XmlNode mailboxNode = node.SelectSingleNode ("mailBox");
			XmlNodeList mailNodeList = mailboxNode.SelectNodes ("mail");
			foreach (XmlNode mailNode in mailNodeList) {
				Mail mail = new Mail ();
				mails.Add (mail);
				mail.initData (mailNode);
			}
			
			// Every added mail counts as unread, whatever its mailRead attribute says.
			mailRemind += mailNodeList.Count;
			
			GameEvent ge = new GameEvent (EventConstants.EVT_MAILBOXUPDATE);
			NotifyAll (ge);
		}
		
		/**
		 * 删除邮件，由消息导致
		 * */
		public void deleteData (XmlNode node)
		{
			if (mails == null)
				return;
			
			// Unlike addData, mail elements are taken directly under the given node, not under a
			// mailBox child.
			XmlNodeList mailNodeList = node.SelectNodes ("mail");
			foreach (XmlNode mailNode in mailNodeList) {
				int mailID = int.Parse (mailNode.Attributes ["mailID"].Value);
				
				RemoveMail (mailID);
			}
			
			GameEvent ge = new GameEvent (EventConstants.EVT_MAILBOXUPDATE);
			NotifyAll (ge);
		}
		
		public void ReadMail (int mailID)
		{
			ClientHelper.SendRequest ((int)MessageId.CS_READMAIL, mailID);
			
			// Only the counter changes here; the Mail object's MarkRead stays as it is.
			if (mailRemind > 0)
				mailRemind--;
			GameEvent ge = new GameEvent (EventConstants.EVT_MAILBOXUPDATE);
			NotifyAll (ge);
		}
		
		public List<Mail> getAllMails ()
		{
			return mails;
		}
		
		public void AddMail (Mail mail)
		{
			mails.Add(mail);
		}
		
		public void RemoveMail (int mailID)
		{
			foreach (Mail mail in mails) {
				if (mail.MailID == mailID) {
					mails.Remove(mail);
					// Leaving right after Remove avoids the InvalidOperationException that
					// continuing a foreach over a modified List raises; only the first matching
					// mail goes.
					break;
				}
			}
		}
		
		public void FetchMailList ()
		{
			WaitingManager.getInstance().StartConnecting();
			ClientHelper.SendRequest((int)MessageId.CS_GETMAIL);
		
		}
		
		public void GetMailRewardResult(bool getSuccess)
		{
			GameEvent ge = new GameEvent(EventConstants.EVT_GETMAILREWARDRESULT);
			ge.addArgs(getSuccess);
			NotifyAll(ge);
		}
	}
}

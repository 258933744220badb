/*
 * A notice read from XML (ID, content, loop flag, repeat cycle) with a show time, ordered by that
 * time through CompareTo. The show time starts at Time.time when the object is created, and
 * initData leaves it unchanged.
 */
using System.Xml;
using UnityEngine;

namespace model.notice
{
	using System;

	public class Notice : IComparable{

		//模板文件
		private const string NOTICEID = "noticeID";
		private const string ISLOOP = "isLoop";
		private const string CYCLE = "cycle";
		private const string CONTENT = "content";

		protected string content;
		protected bool isLoop = false;
		protected float cycle;
		protected int noticeID;
		protected float showTime;
		public Notice(){
			showTime = Time.time;
		}

		public void initData(XmlNode node)
		{
			isLoop = bool.Parse(node.Attributes[ISLOOP].Value);
			// bool.Parse accepts only "True" or "False" in any case, with optional surrounding
			// whitespace; any other text throws.
			noticeID = int.Parse(node.Attributes[NOTICEID].Value);
			// cycle is read only for looping notices; a one-shot notice keeps cycle 0.
			if(isLoop){
				cycle = float.Parse(node.Attributes[CYCLE].Value);
			}
			content = node.Attributes[CONTENT].Value;
		}

		public int CompareTo(object obj)
		{
			if(obj  is Notice)
			{
				Notice notice = (Notice)obj;
				// An earlier show time compares as smaller.
				return showTime.CompareTo(notice.showTime);
			}else{
				// Comparing against any other type, null included, throws.
				throw new System.NotImplementedException ("object is not a Notice");
			}
		}

		public string Content {
			get {
				return content;
			}
			set {
				content = value;
			}
		}

		public bool IsLoop {
			get {
				return isLoop;
			}
			set {
				isLoop = value;
			}
		}

		public float Cycle {
			get {
				return cycle;
			}
			set {
				cycle = value;
			}
		}

		public int NoticeID {
			get {
				return noticeID;
			}
			set {
				noticeID = value;
			}
		}

		public float ShowTime {
			get {
				return showTime;
			}
			set {
				showTime = value;
			}
		}
	}
}

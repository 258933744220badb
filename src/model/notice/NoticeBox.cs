/*
 * Queues notices from XML and hands them out one at a time through Pop, dropping deleted IDs and
 * re-queuing looping ones. initData must run first, because it creates the queue and the delete
 * list. Until then, Add does nothing and Pop returns null.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using utils;
using System;
namespace model.notice
{

	public class NoticeBox{

		//模板文件
		private const string NOTICEID = "noticeID";


		private PriorityQueue<Notice> notices;//需要显示的通知id list
		private List<int> deleteIDs;
		public NoticeBox(){
		}

		public void initData(XmlNode node){
			if(notices == null){
				notices = new PriorityQueue<Notice>();
				deleteIDs = new List<int>();
			}

			XmlNode pointNode = node.SelectSingleNode("noticeBox");
			// Here notices sit under a noticeBox child, while deleteData reads notice nodes
			// directly under the node it receives.
			XmlNodeList nodeList = pointNode.SelectNodes("notice");

			foreach (XmlNode node2 in nodeList)
			{
				int noticeID = int.Parse(node2.Attributes[NOTICEID].Value);
				Notice notice = findByID(noticeID);
				if(notice != null)
				{
					// An existing notice is updated in place and keeps its show time.
					notice.initData(node2);
				}else{//不在当前列表中则新添加
					notice = new Notice();
					notice.initData(node2);
					notices.Add(notice);
				}
			}
		}

		public void deleteData(XmlNode node){
			if(notices == null)
				return;
			XmlNodeList nodeList = node.SelectNodes("notice");

			foreach (XmlNode node2 in nodeList)
			{
				int noticeID = int.Parse(node2.Attributes[NOTICEID].Value);
				// IDs are only recorded here; the notice itself is removed when Pop finds it at
				// the front.
				if( !deleteIDs.Contains(noticeID)){
					deleteIDs.Add(noticeID);
				}
			}
		}

		private Notice findByID(int id){
			if(id <0)
				return null;
			for(int i=0; i<notices.Count; i++)
			{
				if(notices.ToArray()[i]!=null && notices.ToArray()[i].NoticeID == id)
				{
					return notices.ToArray()[i];
				}
			}
			return null;
		}
		public void addData(XmlNode node){

			if(notices == null)
				return;
		}

		public void Add(Notice notice)
		{
			if(notices!=null)
			{
				notices.Add(notice);
			}
		}

		public Notice Pop()
		{
			if(notices != null)
			{
				if(!notices.IsEmpty() && notices.GetMin()!=null)
				{
					Notice min = notices.GetMin();
					if(deleteIDs.Contains(min.NoticeID))//deleteID库
					{
						notices.Remove();
						// The ID is dropped once used, so a later notice with the same ID is still
						// shown. This call returns null even if other notices are due.
						deleteIDs.Remove(min.NoticeID);
						return null;
					}
					if(min.ShowTime < Time.time)//弹出时间小
					{
						if(min.IsLoop)//是否内部通知，是的话要重新Add
						{
							notices.Remove();
							// For example, at Time.time 200 with a cycle of 60, the notice is due
							// again after 260.
							min.ShowTime = Time.time + min.Cycle;
							notices.Add(min);
							return min;
						}else{
							notices.Remove();
							return min;
						}

					}else{
						return null;//弹出时间大
					}
				}else{
					return null;//表为空
				}
			}else{
				return null; //表不存在
			}
		}
	}
}

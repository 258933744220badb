/*
 * Holds gacha progress (exp against max_exp, plus a level) and the cost of each gacha type, and
 * notifies observers through notifyData. Loading from XML only clears the cost table, and only
 * when a gachaPool child exists.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;
using utils;

namespace model.gacha
{
	public class GachaPool  : IObservable<GameEvent>
	{
		private int exp=0;
		private int max_exp=0;
		//基础抽奖消耗设置
		private Dictionary<GachaType, ResourceCost> gachaCost;
		private int level;

		public GachaPool (XmlNode root){
			this.exp = 0;
			this.max_exp = 0;

			this.gachaCost = new Dictionary<GachaType, ResourceCost> ();
			this.level = 0;

			if (root != null) {
				this.initData (root);
			}
		}

		//重置果实为0
		public void resetExp(){
			this.exp = 0;
		}

		public int getExp(){
			return this.exp;
		}

		public int getMaxExp(){
			return this.max_exp;
		}

		public void setLevel(int level){
			this.level = level;
		}

		public int getLevel(){
			return this.level;
		}

		public void addGachaCost (GachaType type, ResourceCost resourceCost)
		{
			// Dictionary.Add throws if the type already has a cost.
			this.gachaCost.Add (type, resourceCost);
		}

		public ResourceCost getGachaCost(GachaType type)
		{
			int typeNum = (int)type;
			// The type's numeric value is used as a bound. With two costs stored, a type whose
			// value is 2 or more returns null, while a lower value missing from the table throws.
			if(typeNum >= this.gachaCost.Count)return null;

			return this.gachaCost[type];
		}

		public void initData (XmlNode root)
		{
			XmlNode pointNode = root.SelectSingleNode ("gachaPool");
			if (pointNode == null)return;
			LoadCommonData(pointNode);
			LoadUpdateData(pointNode);
		}

		public void LoadCommonData(XmlNode root){
			gachaCost.Clear ();
		}

		public void LoadUpdateData(XmlNode root){
		}

		public void notifyData()
		{
			GameEvent eve = new GameEvent (EventConstants.EVT_GACHAUPDATED);
			NotifyAll(eve);
		}

		public bool canReward(){
			// Exp 0 never qualifies, so this is false when both values are 0; exp 5 with max_exp 5
			// gives true.
			if (this.exp != 0 && this.exp >= this.max_exp)
				return true;
			else
				return false;
		}
	}
}

/*
 * Holds the condition that unlocks each button, keyed by button name. The constructor seeds
 * level-based defaults, Parse overlays entries read from XML, and AddUnlockCondition sets single
 * entries. In every case, a later entry for the same name replaces the earlier one. IsUnlocked and
 * GetConditionUnlockInfo are the read side that buttons use. The dictionary is the only protobuf
 * member.
 */
using System.Collections.Generic;
using System.Xml;

namespace Utils.Unlocker
{
	[ProtoBuf.ProtoContract]
	public class ButtonUnlockConfig
	{
		/// <summary>
		/// Keyed by the button's game object name, which is what ButtonUnlocker looks up.
		/// </summary>
		[ProtoBuf.ProtoMember(1)]
		public Dictionary<string, UnlockerCondition> unlockers;
		
		public ButtonUnlockConfig ()
		{
			//默认情况下，是按等级解锁的。这部分数据会随着configsource一块加载并合并。
			unlockers = new Dictionary<string, UnlockerCondition> ();
			
			// The defaults are gamer-level thresholds; for example, btn1Arena opens at level 15
			// and buttonCD at level 3.
			if(!unlockers.ContainsKey("btn1Arena")){
				unlockers.Add("btn1Arena", new UnlockerCondition(15, "btn1Arena", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btn2Inventory")){
				unlockers.Add("btn2Inventory", new UnlockerCondition(5, "btn2Inventory", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btn4Shop")){
				unlockers.Add("btn4Shop", new UnlockerCondition(5, "btn4Shop", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("buttonCD")){
				unlockers.Add("buttonCD", new UnlockerCondition(3, "buttonCD", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btn3Challenge")){
				unlockers.Add("btn3Challenge", new UnlockerCondition(10, "btn3Challenge", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("buttonRushTen")){
				unlockers.Add("buttonRushTen", new UnlockerCondition(4, "buttonRushTen", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btn4Daily")){
				unlockers.Add("btn4Daily", new UnlockerCondition(5, "btn4Daily", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btn1Active")){
				unlockers.Add("btn1Active", new UnlockerCondition(5, "btn1Active", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btn8Reward")){
				unlockers.Add("btn8Reward", new UnlockerCondition(5, "btn8Reward", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btn4Legend")){
				unlockers.Add("btn4Legend", new UnlockerCondition(20, "btn4Legend", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
            if(!unlockers.ContainsKey("btn9Fusion")){
				unlockers.Add("btn9Fusion", new UnlockerCondition(18, "btn9Fusion", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btnChat")){
				unlockers.Add("btnChat", new UnlockerCondition(5, "btnChat", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
			
			if(!unlockers.ContainsKey("btn4Tower")){
				unlockers.Add("btn4Tower", new UnlockerCondition(21, "btn4Tower", COTK.Utils.Unlocker.UnlockType.GAMERLEVEL));
			}
		}
		
		private static readonly string BUTTONTAG = "button";
		private static readonly string BUTTONNAME = "name";
		private static readonly string REQUIREDLV = "requireLv";
		private static readonly string REQUIREDVIPLV = "requireVipLv";
		
		/// <summary>
		/// Reads each button element under the document root. An element with requireVipLv becomes
		/// a VIP-level condition, and its requireLv is then ignored; otherwise requireLv is needed.
		/// A missing name, or a missing requireLv where there is no requireVipLv, gives a null
		/// attribute and throws. A non-numeric value makes int.Parse throw. An element with name
		/// btn4Shop and requireVipLv 2 changes the shop from gamer level 5 to VIP level 2.
		/// </summary>
		public void Parse(XmlDocument doc){
            XmlElement config = doc.DocumentElement;
	
			XmlNodeList buttonNodes = config.SelectNodes(BUTTONTAG);
			foreach(XmlNode node in buttonNodes){
				string name = node.Attributes[BUTTONNAME].Value;
				UnlockerCondition condition;
				if(node.Attributes[REQUIREDVIPLV] != null){
					int viplv = int.Parse(node.Attributes[REQUIREDVIPLV].Value);
					condition = new UnlockerCondition(viplv, name, COTK.Utils.Unlocker.UnlockType.VIPLEVEL);
				} else {
					int lv = int.Parse(node.Attributes[REQUIREDLV].Value);
					condition = new UnlockerCondition(lv, name, COTK.Utils.Unlocker.UnlockType.GAMERLEVEL);
				}
				
				// Replaces a default or an earlier element that has the same name, so the last one
				// wins.
				if(unlockers.ContainsKey(name)){
					unlockers[name] = condition;
				}else{
					unlockers.Add(name, condition);
				}
			}
		}
		
		public void AddUnlockCondition(string buttonID, UnlockerCondition condition){
			if( !unlockers.ContainsKey(buttonID) ){
				unlockers.Add(buttonID, condition);
			}else{
				unlockers[buttonID] = condition;
			}
			
		}
		
		/// <summary>
		/// Buttons with no condition give an empty string.
		/// </summary>
		public string GetConditionUnlockInfo(string buttonID){
			if(unlockers.ContainsKey(buttonID)){
				return unlockers[buttonID].UnlockInfo();
			}
			return string.Empty;
		}
		
		/// <summary>
		/// A null id, or an id with no condition, counts as unlocked, so buttons missing from the
		/// config are not greyed.
		/// </summary>
		public bool IsUnlocked(string id){
			if(id != null && unlockers.ContainsKey(id)){
				return unlockers[id].IsUnlocked();
			}
			return true;
		}
	}
}

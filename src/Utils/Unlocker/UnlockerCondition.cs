/*
 * Serializable unlock condition made of a threshold, a button name and a type. A level or VIP
 * checker for that type is created on first use, and it performs the test and builds the hint
 * text.
 */
using COTK.Utils.Unlocker;

namespace Utils.Unlocker
{
	[ProtoBuf.ProtoContract]
	public class UnlockerCondition
	{
		/*
		 * 设计一个通用的条件解锁基类，以及若干扩展器。这个要做大游戏可以单独使用的。
		 * 目前只有两种通用的扩展。
		 */
		
		[ProtoBuf.ProtoMember(1)]
		protected int requiredLevel;
		
		[ProtoBuf.ProtoMember(2)]
		protected string name = string.Empty;
		
		[ProtoBuf.ProtoMember(3)]
		public UnlockType unlockType;
		
		/// <summary>
		/// Not a protobuf member, so after deserialization it is rebuilt lazily from unlockType.
		/// </summary>
		private IUnlocker unlocker;
		
		public UnlockerCondition(){
			
		}
		
		public UnlockerCondition (int requiredLevel, string name, UnlockType unlockType)
		{
			this.requiredLevel = requiredLevel;
			this.name = name;
			this.unlockType = unlockType;
		}
		
		
		public bool IsUnlocked(){
			
			CheckUnlocker();
			
			if(unlocker != null)
			{
				return unlocker.IsUnlocked(requiredLevel);
			} else {
				return false;
			}
		}
		
		#region inner methods
		private void CheckUnlocker(){
			if(unlocker == null){
				// A type that matches neither case leaves the checker null, so IsUnlocked returns
				// false and UnlockInfo returns an empty string.
				switch(unlockType){
					case UnlockType.GAMERLEVEL : 
						unlocker = new GamerLevelUnlockCondition();
					break;
					
					case UnlockType.VIPLEVEL : 
						unlocker = new VIPLevelUnlockCondition();
					break;
				}	
			}
		}
		#endregion
		
		public string UnlockInfo(){
			
			CheckUnlocker();
			
			if(unlocker != null)
			{
				return unlocker.UnlockInfo(requiredLevel, name);
			} else {
				return string.Empty;
			}
		}
		
	}
}

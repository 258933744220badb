/*
 * Unlock rule based on the local gamer's VIP level, together with its hint text.
 */
using model;

namespace Utils.Unlocker
{
	public class VIPLevelUnlockCondition : COTK.Utils.Unlocker.IUnlocker
	{
		public VIPLevelUnlockCondition ()
		{}
		
		#region IUnlocker implementation
		public bool IsUnlocked (int requiredLevel)
		{
			// The check is inclusive: VIP level 2 meets a requirement of 2.
			return LocalCache.Gamer.VIPLevel >= requiredLevel;
		}

        public string UnlockInfo(int requiredLevel, string name)
        {
			string text = string.Format(TxtConstants.TXT_VIPLEVELUNLOCK, requiredLevel);
			// Unlike the level rule, this appends the button's name only when a ButtonName_ entry
			// exists for it.
			if(LanguageCache.Has("ButtonName_" + name)) {
            	text += string.Format(TxtConstants.TXT_UNLOCKFUN, LanguageCache.Get("ButtonName_" + name));
			}
            return text;
        }
        #endregion
	}
}

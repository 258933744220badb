/*
 * Unlock rule based on the local gamer's level, together with its hint text.
 */
using model;

namespace Utils.Unlocker
{
	public class GamerLevelUnlockCondition : COTK.Utils.Unlocker.IUnlocker
	{
		public GamerLevelUnlockCondition ()
		{
		}

        #region IUnlocker implementation
        public bool IsUnlocked (int requiredLevel)
        {
			// The check is inclusive: level 15 meets a requirement of 15.
			return LocalCache.Gamer.Level >= requiredLevel;
        }

        public string UnlockInfo(int requiredLevel, string name)
        {
            string text = string.Format(TxtConstants.TXT_GAMERLEVELUNLOCK, requiredLevel);
            // Appends the button's localized name, looked up as ButtonName_ followed by the button
            // name.
            text += string.Format(TxtConstants.TXT_UNLOCKFUN, LanguageCache.Get("ButtonName_" + name));
            return text;
        }
        #endregion
	}
}

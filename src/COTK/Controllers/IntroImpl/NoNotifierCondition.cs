/*
 * Condition that sums CheckNeedNotify over every INotifyChecker the client notifier finds,
 * ignoring step and UI id.
 */
using System.Collections.Generic;
using System.Linq;
using OBRONEX.IntroSystem;
using Utils.Notifier;

namespace COTK.Controllers.IntroImpl
{
    public class NoNotifierCondition : OBRONEX.IntroSystem.ICondition
    {
        public NoNotifierCondition()
        { 
        
        }

        public bool match(int step, string UIID)
        {
            // Matches only when no checker reports a notification.
            List<INotifyChecker> lsts = ClientNotifier.Instance().FindAll<INotifyChecker>();
            // An empty checker list sums to 0, so it matches.
            int count = lsts.Select(c => c.CheckNeedNotify()).Sum();
            
            return count == 0;
        }

        public void onConditionOver()
        {
          
            
        }
    }
}

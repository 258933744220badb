/*
 * Carries a battle event's type, fixed at construction, and an ordered list of untyped arguments
 * that listeners read by position.
 */
using System.Collections.Generic;
namespace OBRONEX.BattleModel
{
    public class BattleEvent
    {
        private List<object> argList;

        public BattleEvent(BattleEventType eventType)
        {
            this.eventType = eventType;
            this.argList = new List<object>();
        }

        public BattleEventType eventType
        {
            get;
            private set;
        }

        public void AddArg(object arg)
        {
            this.argList.Add(arg);
        }

        /// <summary>
        /// Returns the live list, so a caller's changes are seen by every later reader.
        /// </summary>
        public List<object> GetArgs()
        {
            return this.argList;
        }
    }
}

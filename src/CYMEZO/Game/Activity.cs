using System;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class Activity
    {
        [ProtoMember(1)] public Guid UniqueID;
        [ProtoMember(2)] public int ActivityID;
        [ProtoMember(3)] public ActivityStatus Status;
        [ProtoMember(4)] public DateTime PrepareTime;
        [ProtoMember(5)] public DateTime StartTime;
        [ProtoMember(6)] public DateTime FinishTime;
        [ProtoMember(7)] public DateTime NextRenewTime;
        /// <summary>
        /// Not a proto member, so it is not serialised. It is looked up again from ActivityID
        /// whenever it is invalid.
        /// </summary>
        ActivitySource _activity;
        public ActivitySource Data
        {
            get
            {
                if(SourceHelper.ValidateSource(_activity) == false && ActivityID > 0)
                {
                    _activity = SourceCache<ActivitySource>.GetSource(ActivityID);
                }
                return _activity;
            }
        }

        /// <summary>
        /// To renew the activity status by create start time end time.
        /// And this function will return new status after renew.
        /// </summary>
        public ActivityStatus RenewStatus()
        {
            // Checks run in sequence, so a single call can move Waiting all the way to Closed when
            // all times have passed.
            if (Status == ActivityStatus.Waiting && DateTime.Now >= PrepareTime)
            {
                Status = ActivityStatus.Open;
            }

            if (Status == ActivityStatus.Open && DateTime.Now >= StartTime)
            {
                Status = ActivityStatus.Ongoing;
            }

            if (Status == ActivityStatus.Ongoing && DateTime.Now >= FinishTime)
            {
                Status = ActivityStatus.Closed;
            }

            return Status;
        }
    }
}

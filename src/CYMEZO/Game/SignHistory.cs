/*
 * Records sign-in progress for a month and day, with a reward counter.
 */
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 签到记录
    /// </summary>
    [ProtoContract]
    public class SignHistory
    {
        #region Properties (3)

        [ProtoMember(1)]
        public int Month;

        [ProtoMember(2)]
        public int Day;

        [ProtoMember(3)]
        public int RewardTimes;

        #endregion Properties

        #region Properties (1)

        public bool HasGainVIPReward
        {
            get
            {
                // Two or more rewards count as the VIP reward taken; for example, RewardTimes 1
                // gives false.
                return RewardTimes >= 2;
            }
        }

        #endregion Properties
    }
}

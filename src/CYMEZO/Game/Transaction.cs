/*
 * Defines a generic protobuf transaction envelope (a gamer ID, a TransactionType, an expiry time
 * and an opaque byte payload) plus the payload record types for charges, rewards, friend requests,
 * objective updates, mail and refunds. Nothing here links a TransactionType to a payload type, so
 * whoever reads Data must know which record type to deserialize.
 */
using System;
using ProtoBuf;

namespace CYMEZO.Game
{
    /// <summary>
    /// 交易记录器
    /// </summary>
    [ProtoContract]
    public class Transaction
    {
        #region Properties (4)

        [ProtoMember(1)]
        public Guid GamerID;

        [ProtoMember(2)]
        public TransactionType Type;

        [ProtoMember(3)]
        public byte[] Data;

        /// <summary>
        /// 到期时间
        /// </summary>
        [ProtoMember(4)]
        public DateTime ExpiredTime;

        #endregion Properties
    }

    [ProtoContract]
    public class ChargeRMBTransaction
    {
        #region Properties (4)

        [ProtoMember(1)]
        public int RMBIndex;

        /// <summary>
        /// ChargeFee is a double, while RefundRMBTransaction.RMB is an int.
        /// </summary>
        [ProtoMember(2)]
        public double ChargeFee;

        [ProtoMember(3)]
        public DepositType DepositType;

        [ProtoMember(4)]
        public string OrderID;

        #endregion Properties
    }

    [ProtoContract]
    public class AddRewardTransaction
    {
        #region Properties (4)

        /// <summary>
        /// Like ChargeRMBTransaction, this record carries a DepositType alongside its payload.
        /// </summary>
        [ProtoMember(1)]
        public DepositType DepositType;

        [ProtoMember(2)]
        public int RewardID;

        [ProtoMember(3)]
        public Reward Reward;

        #endregion Properties
    }

    /// <summary>
    /// 加好友请求
    /// </summary>
    [ProtoContract]
    public class AddFriendTransaction
    {
        #region Properties (1)

        [ProtoMember(1)]
        public Guid GamerID;

        #endregion Properties
    }

    /// <summary>
    /// 修改任务状态
    /// </summary>
    [ProtoContract]
    public class UpdateObjectiveTransaction
    {
        #region Properties (5)

        [ProtoMember(1)]
        public ObjectiveTriggerType TriggerType;

        /// <summary>
        /// Tag 3 is unused in this record; Status and ModifyStatus take tags 4 and 5.
        /// </summary>
        [ProtoMember(2)]
        public int TriggerValue;

        /// <summary>
        /// 目标状态
        /// </summary>
        [ProtoMember(4)]
        public int Status;

        /// <summary>
        /// 立即修改任务状态
        /// </summary>
        [ProtoMember(5)]
        public bool ModifyStatus;

        #endregion Properties
    }

    /// <summary>
    /// 发送邮件
    /// </summary>
    [ProtoContract]
    public class AddMailTransaction
    {
        #region Properties (2)

        /// <summary>
        /// Pairs a MailID with a Reward, like the ID and Reward fields of MailRecord.
        /// </summary>
        [ProtoMember(1)]
        public Guid MailID;

        [ProtoMember(2)]
        public Reward Reward;

        #endregion Properties
    }

    [ProtoContract]
    public class RefundRMBTransaction
    {
        #region Properties (2)

        /// <summary>
        /// The only member uses tag 2; tag 1 is unused in this record.
        /// </summary>
        [ProtoMember(2)]
        public int RMB;

        #endregion Properties
    }
}

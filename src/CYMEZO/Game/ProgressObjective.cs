#region

using ProtoBuf;

#endregion

namespace CYMEZO.Game
{
    /// <summary>
    /// 进度目标
    /// </summary>
    [ProtoContract]
    public class ProgressObjective
    {
        /// <summary>
        /// 目标的表达式
        /// </summary>
        [ProtoMember(1)] 
        public string Code;


        /// <summary>
        /// 目标状态
        /// </summary>
        [ProtoMember(2)]
        public int Status;

        /// <summary>
        /// 最大状态
        /// </summary>
        [ProtoMember(3)]
        public int MaxStatus;

        /// <summary>
        /// 目标是否完成
        /// </summary>
        public bool IsComplete
        {
            // A negative Status also counts as complete, whatever MaxStatus is. If MaxStatus is 0
            // or less, any status counts as complete.
            get { return Status < 0 || Status >= MaxStatus; }
        }
    }
}

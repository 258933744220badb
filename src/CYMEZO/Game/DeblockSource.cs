/*
 * Holds the configuration record for unlocking one feature: the required gamer and VIP levels, the
 * unlock type, an icon name, a Redirection target and localized texts. It is serialized with
 * protobuf-net, and the editor titles come from SourceField. The constructor creates the
 * Redirection and the text list, so neither is null on a new instance.
 */
using System.Collections.Generic;
using ProtoBuf;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    [ProtoContract]
    public class DeblockSource : ISource, ILanguage
    {
        public DeblockSource()
        {
            // Redirection is a single ISourceEntity rather than a list, so it is built here
            // instead of left null for the editor to fill.
            Redirection = new Redirection();
            TextList = new List<TagText>();
        }
        [SourceField(Title = "功能解锁")]
        [ProtoMember(1)]
        public int DeblockID { get; set; }
        [SourceField(Title = "名称")]
        [ProtoMember(2)]
        public string Name { get; set; }
        /// <summary>
        /// The two attributes appear in the opposite order from the other properties, which makes
        /// no difference to how they apply.
        /// </summary>
        [ProtoMember(3)]
        [SourceField(Title = "需求玩家等级")]
        public int RequireGamerLevel { get; set; }
        [SourceField(Title = "需求VIP等级")]
        [ProtoMember(4)]
        public int RequireVIPLevel { get; set; }
        [SourceField(Title = "解锁类型")]
        [ProtoMember(5)]
        public DeblockType Type { get; set; }
        [SourceField(Title = "解锁图标")]
        [ProtoMember(6)]
        public string Image { get; set; }
        [SourceField(Title = "跳转至", SerializeType = SerializeType.ISourceEntity, Type = typeof(Redirection))]
        [ProtoMember(7)]
        public Redirection Redirection { get; set; }
        [SourceField(Title = "文字列表", SerializeType = SerializeType.ISourceEntityList, Type = typeof(TagText))]
        [ProtoMember(8)]
        public List<TagText> TextList { get; set; }
        public int SourceID
        {
            get { return this.DeblockID; }
            set { this.DeblockID = value; }
        }
        public string SourceName
        {
            get { return this.Name; }
        }
        /// <summary>
        /// SourceStatus and SourceVersion carry no ProtoMember, so protobuf does not keep them.
        /// </summary>
        [SourceField(Title = "发布状态", Order = 0)]
        public SourceStatus SourceStatus { get; set; }
        public int SourceVersion { get; set; }
        public void Initialize()
        {
        }
    }
}

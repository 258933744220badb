/*
 * A protobuf-serialized record of a bone name, its effect, and a scale.
 */
using ProtoBuf;

namespace model.hero
{
	[ProtoContract]
	public struct BoneEFX
	{
		[ProtoMember(1)]
		public string boneName;
		[ProtoMember(2)]
		public string boneEfx;
		[ProtoMember(3)]
		public float scale;//缩放比例
	}
}

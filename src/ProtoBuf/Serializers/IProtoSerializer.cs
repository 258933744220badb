/*
 * Internal serializer contracts. Write and Read serve one ExpectedType, and Read is given the
 * existing value. The type-level interface adds callbacks and instance creation, and the proxy
 * exposes a serializer.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
	internal interface IProtoSerializer
	{
		Type ExpectedType { get; }

		void Write(object value, ProtoWriter dest);

		object Read(object value, ProtoReader source);

		bool RequiresOldValue { get; }

		bool ReturnsValue { get; }
	}

	internal interface IProtoTypeSerializer : IProtoSerializer
	{
		bool HasCallbacks(TypeModel.CallbackType callbackType);

		bool CanCreateInstance();

		object CreateInstance(ProtoReader source);

		void Callback(object value, TypeModel.CallbackType callbackType, SerializationContext context);
	}

	internal interface ISerializerProxy
	{
		IProtoSerializer Serializer { get; }
	}
}

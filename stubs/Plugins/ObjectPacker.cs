// Stands in for MsgPack's ObjectPacker: hands packing on to the served MessagePack package (contractless: public fields and properties need no attributes).
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack
{
	public class ObjectPacker
	{
		private static readonly MessagePackSerializerOptions s_Options = ContractlessStandardResolver.Options;

		public byte[] Pack<T>(T obj)
		{
			return MessagePackSerializer.Serialize(obj, s_Options);
		}

		public T Unpack<T>(byte[] buf)
		{
			return MessagePackSerializer.Deserialize<T>(buf, s_Options);
		}
	}
}

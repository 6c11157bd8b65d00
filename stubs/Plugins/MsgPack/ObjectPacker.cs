// Stand-in for MsgPack's ObjectPacker and ObjectUnpacker (the MessagePack packer the game's
// NetworkPacker and MsgPack.NwParse call). Hands on to the MessagePack package: an object is packed as
// a map keyed by its field names (the network models' "_00", "_01"...), lists and arrays as arrays.
using MessagePack;
using MsgPack.Serialization;

namespace MsgPack
{
	public class ObjectPacker
	{
		public byte[] Pack(object o)
		{
			if (o == null)
				return MessagePackSerializer.Serialize(typeof(object), (object)null, FieldResolver.Options);
			return MessagePackSerializer.Serialize(o.GetType(), o, FieldResolver.Options);
		}

		public T Unpack<T>(byte[] buf)
		{
			return MessagePackSerializer.Deserialize<T>(buf, FieldResolver.Options);
		}
	}

	public class ObjectUnpacker
	{
		public T Unpack<T>(byte[] buf)
		{
			return MessagePackSerializer.Deserialize<T>(buf, FieldResolver.Options);
		}
	}
}

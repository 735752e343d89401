/*
 * Protobuf-net wrapper that carries one repeated field (tag 2) of ExcludedBT messages, with the
 * usual extension store for unknown fields.
 */
using System;
namespace com.ralbevel.ee.dto.pb
{
	[global::ProtoBuf.ProtoContract(Name="ExcludedBTList")]
	[global::System.Serializable]
	internal class ExcludedBTList : global::ProtoBuf.IExtensible
	{
		public ExcludedBTList()
		{
		}
		
		#region global::ProtoBuf.IExtensible Members
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		#endregion

		private global::ProtoBuf.IExtension extensionObject;
		
		
		#region Properties
		/// <summary>
		/// Readonly and created up front, so the list is never null. The serializer adds decoded
		/// items to this same instance, and an empty list writes no tag 2 entries.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ExcludedBT> _excludedbtList = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ExcludedBT>();
		[global::ProtoBuf.ProtoMember(2, Name="excludedbtList", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ExcludedBT> ExcludedbtList
		{
			get { return _excludedbtList; }
		}
		#endregion
	}
}

using System;
namespace com.ralbevel.ee.dto.pb
{
	/// <summary>
	/// Wrapper that sends a repeated list of ExcludedBT under field 2.
	/// </summary>
	[global::AlviRel.ProtoBufNet.ProtoContract(Name="ExcludedBTList")]
	[global::System.Serializable]
	internal class ExcludedBTList : global::AlviRel.ProtoBufNet.IExtensible
	{
		public ExcludedBTList()
		{
		}
		
		#region global::AlviRel.ProtoBufNet.IExtensible Members
		global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		#endregion

		private global::AlviRel.ProtoBufNet.IExtension extensionObject;
		
		
		#region Properties
		/// <summary>
		/// The list is readonly and created eagerly, so callers always get a non-null list.
		/// Deserialization appends to it rather than replacing it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ExcludedBT> _excludedbtList = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ExcludedBT>();
		[global::AlviRel.ProtoBufNet.ProtoMember(2, Name="excludedbtList", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.ExcludedBT> ExcludedbtList
		{
			get { return _excludedbtList; }
		}
		#endregion
	}
}

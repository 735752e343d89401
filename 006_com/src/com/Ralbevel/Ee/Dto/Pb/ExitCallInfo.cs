/*
 * Protobuf-net message holding two repeated UnresolvedBackendCallInfo fields, tag 2 and tag 3.
 * They share one element type but are kept as separate lists. Neither list has a setter, so
 * callers and the deserializer fill the instances created here. Unknown fields go to the extension
 * store.
 */
using System;
namespace com.ralbevel.ee.dto.pb
{
	[global::ProtoBuf.ProtoContract(Name="ExitCallInfo")]
	[global::System.Serializable]
	internal class ExitCallInfo : global::ProtoBuf.IExtensible
	{
		public ExitCallInfo()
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
		/// Never null. Deserializing into an existing instance adds to whatever is already here
		/// rather than replacing it.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> _resolutionInfo = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo>();
		[global::ProtoBuf.ProtoMember(2, Name="resolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> ResolutionInfo
		{
			get { return _resolutionInfo; }
		}
		
		/// <summary>
		/// Same element type as ResolutionInfo but a different field number, so items must be added
		/// to the intended list or they travel under the wrong tag.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> _crossAppResolutionInfo = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo>();
		[global::ProtoBuf.ProtoMember(3, Name="crossAppResolutionInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> CrossAppResolutionInfo
		{
			get { return _crossAppResolutionInfo; }
		}
		#endregion
	}
	
}

using System;
namespace com.ralbevel.ee.dto.pb
{
	/// <summary>
	/// Exit-call resolution data split into two repeated lists, one for same-application
	/// resolutions and one for cross-application resolutions.
	/// </summary>
	[global::AlviRel.ProtoBufNet.ProtoContract(Name="ExitCallInfo")]
	[global::System.Serializable]
	internal class ExitCallInfo : global::AlviRel.ProtoBufNet.IExtensible
	{
		public ExitCallInfo()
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
		/// Both lists start empty and are never null. An absent field on the wire leaves the list
		/// empty rather than null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> _resolutionInfo = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo>();
		[global::AlviRel.ProtoBufNet.ProtoMember(2, Name="resolutionInfo", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> ResolutionInfo
		{
			get { return _resolutionInfo; }
		}
		
		private readonly global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> _crossAppResolutionInfo = new global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo>();
		[global::AlviRel.ProtoBufNet.ProtoMember(3, Name="crossAppResolutionInfo", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<global::com.ralbevel.ee.dto.pb.UnresolvedBackendCallInfo> CrossAppResolutionInfo
		{
			get { return _crossAppResolutionInfo; }
		}
		#endregion
	}
	
}

/*
 * Declares EnvironmentIdentities, a protobuf-net wrapper whose only field is a repeated list of
 * the EnvironmentIdentity messages declared with the deployer configuration contracts in the same
 * namespace.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
namespace com.alvirel.deployer.api
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"EnvironmentIdentities")]
	internal sealed partial class EnvironmentIdentities : global::ProtoBuf.IExtensible
	{
		public EnvironmentIdentities() {}
		
		/// <summary>
		/// Get-only list filled in place on deserialization; an empty list writes no bytes for
		/// field 1.
		/// </summary>
		private readonly global::System.Collections.Generic.List<EnvironmentIdentity> _identities = new global::System.Collections.Generic.List<EnvironmentIdentity>();
		[global::ProtoBuf.ProtoMember(1, Name=@"identities", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<EnvironmentIdentity> identities
		{
			get { return _identities; }
		}

		private ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}

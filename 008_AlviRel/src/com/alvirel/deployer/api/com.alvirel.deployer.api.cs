using System;
using AlviRel.ProtoBufNet;
using System.Collections.Generic;
namespace com.alvirel.deployer.api
{
	[global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name=@"EnvironmentIdentities")]
	internal sealed partial class EnvironmentIdentities : global::AlviRel.ProtoBufNet.IExtensible
	{
		/// <summary>
		/// The parameterless constructor lets the serializer create the instance before it fills
		/// the fields.
		/// </summary>
		public EnvironmentIdentities() {}
		
		/// <summary>
		/// The list is readonly and has no setter, so reading from the wire appends to this
		/// instance. An empty list writes nothing, and the property is never null.
		/// </summary>
		private readonly global::System.Collections.Generic.List<EnvironmentIdentity> _identities = new global::System.Collections.Generic.List<EnvironmentIdentity>();
		[global::AlviRel.ProtoBufNet.ProtoMember(1, Name=@"identities", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
		public global::System.Collections.Generic.List<EnvironmentIdentity> identities
		{
			get { return _identities; }
		}

		/// <summary>
		/// Holds fields that carry numbers this type does not declare, so a read-then-write round
		/// trip keeps them instead of dropping them.
		/// </summary>
		private AlviRel.ProtoBufNet.IExtension extensionObject;
		global::AlviRel.ProtoBufNet.IExtension AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

}

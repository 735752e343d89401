/*
 * Groups a POJOMethodDefinition with the method-invocation gatherer configurations that apply to
 * it, under an ADataGathererConfig parent, as a protobuf-net message. Parent and definition are
 * optional references. The gatherer list is created with the object, has no setter and is never
 * null, so an empty list means no gatherers.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[ProtoContract(Name="POJODataGathererConfig")]
	internal class POJODataGathererConfig : IExtensible
	{
		private ADataGathererConfig _parent;

		private POJOMethodDefinition _definition;

		private IExtension extensionObject;

		private readonly List<MethodInvocationDataGathererConfig> _methodDataGathererConfigs = new List<MethodInvocationDataGathererConfig>();

		[DefaultValue(null)]
		[ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
		public ADataGathererConfig parent
		{
			get
			{
				return this._parent;
			}
			set
			{
				this._parent = value;
			}
		}

		[DefaultValue(null)]
		[ProtoMember(2, IsRequired=false, Name="definition", DataFormat=DataFormat.Default)]
		public POJOMethodDefinition definition
		{
			get
			{
				return this._definition;
			}
			set
			{
				this._definition = value;
			}
		}

		/// <summary>
		/// Each MethodInvocationDataGathererConfig is written as a nested message under repeated
		/// tag 3, in list order; reading appends to the existing list.
		/// </summary>
		[ProtoMember(3, Name="methodDataGathererConfigs", DataFormat=DataFormat.Default)]
		public List<MethodInvocationDataGathererConfig> methodDataGathererConfigs
		{
			get
			{
				return this._methodDataGathererConfigs;
			}
		}

		/// <summary>
		/// Holds fields this contract does not recognise, created only when createIfMissing is
		/// true.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

/*
 * Pairs a gatherer configuration with a StringMatch as a protobuf-net message with three optional
 * references: the owning APersistentObject, the MethodInvocationDataGathererConfig that yields a
 * value, and the match it is checked against. All three are plain reference properties, where null
 * means absent and is not written.
 */
using ProtoBuf;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[ProtoContract(Name="MethodInvocationDataMatchCondition")]
	internal class MethodInvocationDataMatchCondition : IExtensible
	{
		private APersistentObject _parent;

		private MethodInvocationDataGathererConfig _methodDataGathererConfig;

		private StringMatch _match;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public APersistentObject parent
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
		[ProtoMember(2, IsRequired=false, Name="methodDataGathererConfig", DataFormat=DataFormat.Default)]
		public MethodInvocationDataGathererConfig methodDataGathererConfig
		{
			get
			{
				return this._methodDataGathererConfig;
			}
			set
			{
				this._methodDataGathererConfig = value;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="match", DataFormat=DataFormat.Default)]
		[DefaultValue(null)]
		public StringMatch match
		{
			get
			{
				return this._match;
			}
			set
			{
				this._match = value;
			}
		}

		/// <summary>
		/// Unknown fields read from a message are kept in extensionObject, so they are written out
		/// again rather than dropped.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

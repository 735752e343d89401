using System;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
	/// <summary>
	/// Pairs a match rule with how matches are named; both are nested messages and may be null.
	/// </summary>
	[Serializable]
	[global::AlviRel.ProtoBufNet.ProtoContract(Name="MatchCriteria")]
	internal class MatchCriteria : global::AlviRel.ProtoBufNet.IExtensible
	{
		private CustomMatchPointDefinition _matchRule;

		private DiscoveryNamingConfig _namingConfig;

		private global::AlviRel.ProtoBufNet.IExtension extensionObject;
		public MatchCriteria()
		{
		}
		/// <summary>
		/// Null is the default for both members and is omitted when writing, so a reader may get
		/// null for either.
		/// </summary>
		[global::AlviRel.ProtoBufNet.ProtoMember(2, IsRequired=false, Name="matchRule", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), DefaultValue((string) null)]
		public CustomMatchPointDefinition matchRule
		{
			get
			{
				return this._matchRule;
			}
			set
			{
				this._matchRule = value;
			}
		}
		[global::AlviRel.ProtoBufNet.ProtoMember(3, IsRequired=false, Name="namingConfig", DataFormat=global::AlviRel.ProtoBufNet.DataFormat.Default), DefaultValue((string) null)]
		public DiscoveryNamingConfig namingConfig
		{
			get
			{
				return this._namingConfig;
			}
			set
			{
				this._namingConfig = value;
			}
		}
		/// <summary>
		/// Keeps fields this class does not declare so they are written back out unchanged.
		/// </summary>
		global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

/*
 * Joins a match rule definition (field 2) with a DiscoveryNamingConfig (field 3) as a protobuf-net
 * message. Both are plain references with no Specified tracking: null means absent and is not
 * written, and any non-null object is serialized whole.
 */
using System;
using System.ComponentModel;

namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[global::ProtoBuf.ProtoContract(Name="MatchCriteria")]
	internal class MatchCriteria : global::ProtoBuf.IExtensible
	{
		private CustomMatchPointDefinition _matchRule;

		private DiscoveryNamingConfig _namingConfig;

		private global::ProtoBuf.IExtension extensionObject;
		public MatchCriteria()
		{
		}
		/// <summary>
		/// DefaultValue(null) only records null as the default. The constructor creates neither
		/// object, so callers must check for null before use.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="matchRule", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue((string) null)]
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
		[global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="namingConfig", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue((string) null)]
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
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

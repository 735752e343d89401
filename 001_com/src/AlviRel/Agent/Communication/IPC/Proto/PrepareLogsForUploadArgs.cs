/*
 * Request carrying a node name and an app agent identity, both strings serialized with
 * protobuf-net for IPC.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="PrepareLogsForUploadArgs")]
	internal class PrepareLogsForUploadArgs : IExtensible
	{
		private IExtension extensionObject;
		private string _nodeName = "";
		private string _appAgentIdentity = "";

		public PrepareLogsForUploadArgs()
		{
		}

		/// <summary>
		/// Both strings start empty and their DefaultValue is empty too. An empty value is skipped
		/// on write, and a missing field reads back as empty rather than null.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="nodeName", DataFormat=DataFormat.Default), DefaultValue("")]
		public string nodeName
		{
			get
			{
				return this._nodeName;
			}
			set
			{
				this._nodeName = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="appAgentIdentity", DataFormat=DataFormat.Default), DefaultValue("")]
		public string appAgentIdentity
		{
			get
			{
				return this._appAgentIdentity;
			}
			set
			{
				this._appAgentIdentity = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

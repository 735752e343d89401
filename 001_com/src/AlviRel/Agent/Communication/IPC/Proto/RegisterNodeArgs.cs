/*
 * Request that pairs an int process id with a long node id and a markHistorical flag, serialized
 * with protobuf-net. Both ids are ZigZag-encoded. Any field equal to its default (0, 0L or false)
 * is omitted when written and restored to that default when read.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="RegisterNodeArgs")]
	internal class RegisterNodeArgs : IExtensible
	{
		private int _processId;
		private long _nodeId;
		private bool _markHistorical;
		private IExtension extensionObject;

		public RegisterNodeArgs()
		{
		}

		[DefaultValue(0), ProtoMember(1, IsRequired=false, Name="processId", DataFormat=DataFormat.ZigZag)]
		public int processId
		{
			get
			{
				return this._processId;
			}
			set
			{
				this._processId = value;
			}
		}

		/// <summary>
		/// nodeId is 64-bit, unlike the int process id, and its DefaultValue is given as 0L to
		/// match the long type.
		/// </summary>
		[DefaultValue(0L), ProtoMember(2, IsRequired=false, Name="nodeId", DataFormat=DataFormat.ZigZag)]
		public long nodeId
		{
			get
			{
				return this._nodeId;
			}
			set
			{
				this._nodeId = value;
			}
		}

		[ProtoMember(3, IsRequired=false, Name="markHistorical", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool markHistorical
		{
			get
			{
				return this._markHistorical;
			}
			set
			{
				this._markHistorical = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

/*
 * Request that identifies one method by the path of its assembly, its full name, and its class and
 * method tokens, serialized with protobuf-net. Each field is written only when it differs from its
 * DefaultValue. An empty string or a zero token is therefore absent on the wire and is read back
 * as that default.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="MethodToInstrumentArgs")]
	internal class MethodToInstrumentArgs : IExtensible
	{
		private uint _classToken;
		private uint _methodToken;
		private IExtension extensionObject;
		/// <summary>
		/// Strings start as empty rather than null, which matches their DefaultValue, so an unset
		/// string and a missing field look the same to a reader.
		/// </summary>
		private string _assemblyPath = "";
		private string _fullMethodName = "";

		public MethodToInstrumentArgs()
		{
		}

		[ProtoMember(1, IsRequired=false, Name="assemblyPath", DataFormat=DataFormat.Default), DefaultValue("")]
		public string assemblyPath
		{
			get
			{
				return this._assemblyPath;
			}
			set
			{
				this._assemblyPath = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="fullMethodName", DataFormat=DataFormat.Default), DefaultValue("")]
		public string fullMethodName
		{
			get
			{
				return this._fullMethodName;
			}
			set
			{
				this._fullMethodName = value;
			}
		}

		/// <summary>
		/// Both tokens are unsigned but declared with ZigZag format; a token of zero is not
		/// written.
		/// </summary>
		[DefaultValue(0L), ProtoMember(3, IsRequired=false, Name="classToken", DataFormat=DataFormat.ZigZag)]
		public uint classToken
		{
			get
			{
				return this._classToken;
			}
			set
			{
				this._classToken = value;
			}
		}

		[DefaultValue(0L), ProtoMember(4, IsRequired=false, Name="methodToken", DataFormat=DataFormat.ZigZag)]
		public uint methodToken
		{
			get
			{
				return this._methodToken;
			}
			set
			{
				this._methodToken = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

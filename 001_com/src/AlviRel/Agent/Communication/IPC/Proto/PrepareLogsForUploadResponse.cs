/*
 * Response returning a single path string, serialized with protobuf-net.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="PrepareLogsForUploadResponse")]
	internal class PrepareLogsForUploadResponse : IExtensible
	{
		private IExtension extensionObject;
		private string _pathToZipFile = "";

		public PrepareLogsForUploadResponse()
		{
		}

		/// <summary>
		/// Starts empty and is written only when it differs from empty, so a reader cannot tell an
		/// absent field from an empty path.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="pathToZipFile", DataFormat=DataFormat.Default), DefaultValue("")]
		public string pathToZipFile
		{
			get
			{
				return this._pathToZipFile;
			}
			set
			{
				this._pathToZipFile = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

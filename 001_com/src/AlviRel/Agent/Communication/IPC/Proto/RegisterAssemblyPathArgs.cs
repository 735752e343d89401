/*
 * Request carrying a single path string, serialized with protobuf-net.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="RegisterAssemblyPathArgs")]
	internal class RegisterAssemblyPathArgs : IExtensible
	{
		private IExtension extensionObject;
		private string _path = "";

		public RegisterAssemblyPathArgs()
		{
		}

		/// <summary>
		/// An empty path is not written, and a missing field reads back as empty, not null.
		/// </summary>
		[ProtoMember(1, IsRequired=false, Name="path", DataFormat=DataFormat.Default), DefaultValue("")]
		public string path
		{
			get
			{
				return this._path;
			}
			set
			{
				this._path = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

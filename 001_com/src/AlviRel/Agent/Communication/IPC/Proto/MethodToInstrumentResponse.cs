/*
 * Answer made of two flags, a MethodTransformationType and two repeated fields, interceptor class
 * names and transformation context ids, serialized with protobuf-net. Scalar fields equal to their
 * DefaultValue (false or 0) are left off the wire. An empty message therefore decodes with both
 * flags false, the enum at its zero value, and both lists empty.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using AlviRel.Agent.Conf;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="MethodToInstrumentResponse")]
	internal class MethodToInstrumentResponse : IExtensible
	{
		private bool _shouldInstrument;
		private bool _shouldInstrumentClass;
		private MethodTransformationType _transformationType;
		private IExtension extensionObject;
		private readonly List<string> _interceptorClassNames = new List<string>();
		private readonly List<int> _transformationContextIds = new List<int>();

		public MethodToInstrumentResponse()
		{
		}

		[DefaultValue(false), ProtoMember(1, IsRequired=false, Name="shouldInstrument", DataFormat=DataFormat.Default)]
		public bool shouldInstrument
		{
			get
			{
				return this._shouldInstrument;
			}
			set
			{
				this._shouldInstrument = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="shouldInstrumentClass", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool shouldInstrumentClass
		{
			get
			{
				return this._shouldInstrumentClass;
			}
			set
			{
				this._shouldInstrumentClass = value;
			}
		}

		/// <summary>
		/// The enum is written as a ZigZag varint of its underlying value. DefaultValue(0) means
		/// the member with value 0 is never written and is what a reader sees when the field is
		/// missing.
		/// </summary>
		[ProtoMember(3, IsRequired=false, Name="transformationType", DataFormat=DataFormat.ZigZag), DefaultValue(0)]
		public MethodTransformationType transformationType
		{
			get
			{
				return this._transformationType;
			}
			set
			{
				this._transformationType = value;
			}
		}

		/// <summary>
		/// Both list properties are get-only over lists created by their field initializers, so
		/// protobuf-net appends decoded items to them and they are never null.
		/// </summary>
		[ProtoMember(4, Name="interceptorClassNames", DataFormat=DataFormat.Default)]
		public List<string> interceptorClassNames
		{
			get
			{
				return this._interceptorClassNames;
			}
		}

		[ProtoMember(5, Name="transformationContextIds", DataFormat=DataFormat.ZigZag)]
		public List<int> transformationContextIds
		{
			get
			{
				return this._transformationContextIds;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

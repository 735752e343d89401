/*
 * Holds one protobuf message with a nested parent message in field 1 and an optional 64-bit id in
 * field 2. The id sits in a nullable field, so an unset id is left out of the output while an
 * explicit 0 is written. Fields that the contract does not know, read from incoming data, are kept
 * in the extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, ProtoContract(Name="ActivityTraceEventData")]
	internal class ActivityTraceEventData:IExtensible
	{
		[ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default), global::System.ComponentModel.DefaultValue(default(AgentEventData))]
		public AgentEventData Parent {

			get {
				return _parent;
			}
			set {
				_parent = value;
			}
		}
		[ProtoMember(2, IsRequired=false, Name="traceTargetAddId", DataFormat=DataFormat.TwosComplement)]
		public long TraceTargetAddId {

			get {
				return _traceTargetAddId ?? default(long);
			}
			set {
				_traceTargetAddId = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, Browsable(false)]
		public bool TraceTargetAddIdSpecified {
			get {
				return _traceTargetAddId != null;
			}
			set {
				// Acts only when the flag changes. True on an unset id stores 0, the getter's
				// default, and false on a set id clears it to null.
				if (value == (_traceTargetAddId == null))
					_traceTargetAddId = value ? TraceTargetAddId : (long?)null;
			}
		}
		private bool ShouldSerializeTraceTargetAddId() { return TraceTargetAddIdSpecified; }
		private void ResetTraceTargetAddId() { TraceTargetAddIdSpecified = false; }
  private AgentEventData _parent;
  private long? _traceTargetAddId;
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}
}

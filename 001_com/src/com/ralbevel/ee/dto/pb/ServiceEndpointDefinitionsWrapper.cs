/*
 * Bundles a list of service endpoint definitions (field 1) with an optional timestamp (field 2) in
 * one protobuf message. The list is read-only and filled in place. The timestamp follows the
 * nullable-with-Specified pattern, so an unset value is left out of the output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, ProtoContract(Name="ServiceEndpointDefinitionsWrapper")]
	internal class ServiceEndpointDefinitionsWrapper:IExtensible
	{
		private readonly global::System.Collections.Generic.List<ServiceEndpointDefinition> _serviceEndpointDefinitions = new global::System.Collections.Generic.List<ServiceEndpointDefinition>();
		[ProtoMember(1, Name="serviceEndpointDefinitions", DataFormat=DataFormat.Default)]
		public global::System.Collections.Generic.List<ServiceEndpointDefinition> ServiceEndpointDefinitions {
			get { return _serviceEndpointDefinitions; }
		}

		[ProtoMember(2, IsRequired=false, Name="lastUpdatedTimestamp", DataFormat=DataFormat.TwosComplement)]
		public long LastUpdatedTimestamp {

			get {
				// Reads as 0 when unset; check LastUpdatedTimestampSpecified before treating 0 as
				// a real time.
				return _lastUpdatedTimestamp ?? default(long);
			}
			set {
				_lastUpdatedTimestamp = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, Browsable(false)]
		public bool LastUpdatedTimestampSpecified {
			get {
				return _lastUpdatedTimestamp != null;
			}
			set {
				// Turning the flag on for an unset timestamp stores 0, and turning it off clears
				// it. Repeated calls with the same state do nothing.
				if (value == (_lastUpdatedTimestamp == null))
					_lastUpdatedTimestamp = value ? LastUpdatedTimestamp : (long?)null;
			}
		}
		private bool ShouldSerializeLastUpdatedTimestamp() { return LastUpdatedTimestampSpecified; }
		private void ResetLastUpdatedTimestamp() { LastUpdatedTimestampSpecified = false; }
  private long? _lastUpdatedTimestamp;
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}
}

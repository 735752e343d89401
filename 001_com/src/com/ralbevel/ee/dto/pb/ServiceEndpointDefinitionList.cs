/*
 * Wraps a repeated list of ServiceEndpointDefinition messages as protobuf field 2; this message
 * has no field 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, ProtoContract(Name="ServiceEndpointDefinitionList")]
	internal class ServiceEndpointDefinitionList:IExtensible
	{
		/// <summary>
		/// The list is created once and never replaced, so deserialization adds decoded entries to
		/// it and callers fill it in place. An empty list writes nothing.
		/// </summary>
		private readonly global::System.Collections.Generic.List<ServiceEndpointDefinition> _serviceendpointdefinitionList = new global::System.Collections.Generic.List<ServiceEndpointDefinition>();
		[ProtoMember(2, Name="serviceendpointdefinitionList", DataFormat=DataFormat.Default)]
		public global::System.Collections.Generic.List<ServiceEndpointDefinition> ServiceendpointdefinitionList {
			get { return _serviceendpointdefinitionList; }
		}
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}
}

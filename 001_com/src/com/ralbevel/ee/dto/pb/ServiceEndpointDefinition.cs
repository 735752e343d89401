/*
 * Describes one service endpoint as a protobuf message: a nested parent config object in field 1
 * and three optional strings in fields 2 to 4, the last holding rule XML as plain text. Each
 * string property returns "" when unset, while the Specified property reports whether the backing
 * field is non-null. The ShouldSerialize and Reset methods let serializers skip or clear unset
 * strings.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, ProtoContract(Name="ServiceEndpointDefinition")]
	internal class ServiceEndpointDefinition:IExtensible
	{
		[ProtoMember(1, IsRequired=false, Name="parent", DataFormat=DataFormat.Default), global::System.ComponentModel.DefaultValue(default(ASubHierarchicalConfigObject))]
		public ASubHierarchicalConfigObject Parent {

			get {
				return _parent;
			}
			set {
				_parent = value;
			}
		}
		[ProtoMember(2, IsRequired=false, Name="entryPointType", DataFormat=DataFormat.Default)]
		public string EntryPointType {

			get {
				// An unset type reads as "", so an empty string and a missing one look alike here;
				// use EntryPointTypeSpecified to tell them apart.
				return _entryPointType ?? "";
			}
			set {
				_entryPointType = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, Browsable(false)]
		public bool EntryPointTypeSpecified {
			get {
				return _entryPointType != null;
			}
			set {
				// Setting the flag true on an unset field stores "" from the getter, so an empty
				// string is then written. Setting it false clears the field to null.
				if (value == (_entryPointType == null))
					_entryPointType = value ? EntryPointType : (string)null;
			}
		}
		private bool ShouldSerializeEntryPointType() { return EntryPointTypeSpecified; }
		private void ResetEntryPointType() { EntryPointTypeSpecified = false; }

		[ProtoMember(3, IsRequired=false, Name="definitionName", DataFormat=DataFormat.Default)]
		public string DefinitionName {

			get {
				return _definitionName ?? "";
			}
			set {
				_definitionName = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, Browsable(false)]
		public bool DefinitionNameSpecified {
			get {
				return _definitionName != null;
			}
			set {
				if (value == (_definitionName == null))
					_definitionName = value ? DefinitionName : (string)null;
			}
		}
		private bool ShouldSerializeDefinitionName() { return DefinitionNameSpecified; }
		private void ResetDefinitionName() { DefinitionNameSpecified = false; }

		[ProtoMember(4, IsRequired=false, Name="matchPointRuleXml", DataFormat=DataFormat.Default)]
		public string MatchPointRuleXml {

			get {
				return _matchPointRuleXml ?? "";
			}
			set {
				// Assigning null leaves the rule unset, while assigning "" marks it present and
				// writes an empty string.
				_matchPointRuleXml = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore, Browsable(false)]
		public bool MatchPointRuleXmlSpecified {
			get {
				return _matchPointRuleXml != null;
			}
			set {
				if (value == (_matchPointRuleXml == null))
					_matchPointRuleXml = value ? MatchPointRuleXml : (string)null;
			}
		}
		private bool ShouldSerializeMatchPointRuleXml() { return MatchPointRuleXmlSpecified; }
		private void ResetMatchPointRuleXml() { MatchPointRuleXmlSpecified = false; }
  private ASubHierarchicalConfigObject _parent;
  private string _entryPointType;
  private string _definitionName;
  private string _matchPointRuleXml;
  private IExtension extensionObject;
  IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}
}

/*
 * Describes a method to match, as a protobuf-net message: an optional parent record, a match type,
 * class and method names, a list of parameter type names and a list of match conditions, each
 * bound to a fixed field number. The string properties keep null in their backing fields to mean
 * unset, and each paired Specified property exposes that state. The ShouldSerialize methods pass
 * that state to protobuf-net so unset strings are left off the wire. Unknown fields read from a
 * message are kept in an extension object so they survive a round trip.
 */
using AlviRel.Agent.Interceptors;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace com.ralbevel.ee.dto.pb
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name="POJOMethodDefinition")]
    internal class POJOMethodDefinition : IExtensible
    {
        /// <summary>
        /// Nested message for field 1; null means absent, in line with the DefaultValue(null)
        /// attribute, and nothing is written for it.
        /// </summary>
        private global::com.ralbevel.ee.dto.pb.APersistentObject _parent;
        private string _matchType;
        private string _className;
        private string _methodName;
        /// <summary>
        /// Repeated fields are held in readonly lists created up front, and protobuf-net adds
        /// decoded items to these existing instances, so their properties need no setters.
        /// </summary>
        private readonly List<string> _methodParameterTypes = new List<string>();
        private readonly List<MethodInvocationDataMatchCondition> _matchConditions = new List<MethodInvocationDataMatchCondition>();
        private IExtension extensionObject;

        [global::System.ComponentModel.DefaultValue(null), global::ProtoBuf.ProtoMember(1, IsRequired=false, Name="parent", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public global::com.ralbevel.ee.dto.pb.APersistentObject parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired=false, Name="matchType", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string matchType
        {
            // When the field is null the getter returns the ic.r result instead, so this value
            // alone cannot show whether matchType was set; check matchTypeSpecified for that.
            get { return _matchType ?? global::AlviRel.Agent.Interceptors.ic.r(1004335574, 3, null); }
            set { _matchType = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool matchTypeSpecified
        {
            get { return _matchType != null; }
            // Setting true stores the current getter value, so an unset field takes the fallback
            // and becomes specified; setting false clears it back to null.
            set { _matchType = value ? matchType : (string) null; }
        }
        private bool ShouldSerializematchType() { return matchTypeSpecified; }
        private void ResetmatchType() { matchTypeSpecified = false; }

        [global::ProtoBuf.ProtoMember(3, IsRequired=false, Name="className", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string className
        {
            get { return _className ?? global::AlviRel.Agent.Interceptors.ic.r(1004335581, 8, null); }
            set { _className = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool classNameSpecified
        {
            get { return _className != null; }
            set { _className = value ? className : (string) null; }
        }
        private bool ShouldSerializeclassName() { return classNameSpecified; }
        private void ResetclassName() { classNameSpecified = false; }

        [global::ProtoBuf.ProtoMember(4, IsRequired=false, Name="methodName", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string methodName
        {
            get { return _methodName ?? global::AlviRel.Agent.Interceptors.ic.r(1004335574, 3, null); }
            set { _methodName = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool methodNameSpecified
        {
            get { return _methodName != null; }
            set { _methodName = value ? methodName : (string) null; }
        }
        [global::ProtoBuf.ProtoMember(5, Name="methodParameterTypes", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<string> methodParameterTypes
        {
            get { return _methodParameterTypes; }
        }

        [global::ProtoBuf.ProtoMember(6, Name="matchConditions", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public List<MethodInvocationDataMatchCondition> matchConditions
        {
            get { return _matchConditions; }
        }
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

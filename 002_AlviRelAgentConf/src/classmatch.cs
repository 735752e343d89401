/*
 * Describes a class to match, as a protobuf-net message holding a name StringMatch, a
 * ClassMatchType, a DotNetVersion and a list of MethodMatch entries. The name-only constructor
 * wraps the name in an EQUALS StringMatch and chains to the full one. The parameterless
 * constructor serves deserialization. Equality and hashing use the name, type and version but
 * ignore method_matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Conf {

    [Serializable]
    [ProtoContract(Name="ClassMatch")]  
    public class ClassMatch : IExtensible
    {
    
        public ClassMatch(string className, ClassMatchType typeMatch = ClassMatchType.IS_CLASS, DotNetVersion assemblyVersion = DotNetVersion.DOT_NET_ANY) : this(new StringMatch(className, StringMatchType.EQUALS), typeMatch, assemblyVersion) {
        }
    
        public ClassMatch(StringMatch stringMatch, ClassMatchType typeMatch, DotNetVersion assemblyVersion = DotNetVersion.DOT_NET_ANY)
        {
            type_match = typeMatch;
            name_match = stringMatch;
            assembly_version = assemblyVersion;
        }

        public ClassMatch()
        {
        }

        public override int GetHashCode()
        {
            // Starts at 17 and folds in each part with multiplier 29, skipping name_match when it
            // is null so a missing name adds nothing instead of throwing.
            int a = 17;
            if (name_match != null)
                a = a * 29 + name_match.GetHashCode();
            a = a * 29 + type_match.GetHashCode();
            a = a * 29 + assembly_version.GetHashCode();
            return a;
        }

        public override Boolean Equals(object obj)
        {
            var match = obj as ClassMatch;
            if (match == null)
                return false;
            if (type_match != match.type_match)
                return false;
            if (assembly_version != match.assembly_version)
                return false;
            // Uses the != operator on StringMatch, so the outcome depends on whether StringMatch
            // overloads it; without an overload this compares references.
            if (name_match != match.name_match)
                return false;

            return true;
        }

        [ProtoMember(1, IsRequired = false, Name=@"name_match", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public StringMatch name_match  { get; set; }

        [ProtoMember(2, IsRequired = false, Name=@"type_match", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(ClassMatchType.IS_CLASS)]
        public ClassMatchType type_match { get; set; }

        /// <summary>
        /// The list is readonly and created when the object is, so it is never null; callers and
        /// protobuf-net add entries to it rather than replacing it.
        /// </summary>
        private readonly List<MethodMatch> _method_matches = new List<MethodMatch>();
        [ProtoMember(3, Name=@"method_matches", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<MethodMatch> method_matches {
            get { return _method_matches; }
        }

        private DotNetVersion _assembly_version;
        [ProtoMember(4, IsRequired = false, Name=@"assembly_version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), DefaultValue(DotNetVersion.DOT_NET_ANY)]
        public DotNetVersion assembly_version
        {
            get { return _assembly_version; }
            set { _assembly_version = value; }
        }

        /// <summary>
        /// Holds fields protobuf-net reads but no ProtoMember claims, so they survive a round trip;
        /// it is created lazily when createIfMissing is true.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

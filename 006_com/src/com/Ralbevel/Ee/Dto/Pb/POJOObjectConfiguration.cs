/*
 * Configures how one kind of object is tracked, as a protobuf-net message. It carries an optional
 * parent, an object type string, an optional class field definition and an optional method
 * definition, a transformer giving the identifying name, and an instance-count flag. The string
 * and the flag keep null backing values so that unset differs from empty or false. Each has a
 * Specified property plus ShouldSerialize and Reset methods, so it is written only when it has
 * been set. Message fields use null for absence. Fields this contract does not know are kept in
 * the extension object across a round trip.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using com.ralbevel.ee.dto.pb;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"POJOObjectConfiguration")]
    internal class POJOObjectConfiguration : IExtensible
    {
        private APersistentObject _parent;
        private string _objectType;
        private ClassFieldDefinition _classField;
        private POJOMethodDefinition _pojoMethod;
        private ObjectDataTransformer _identifyingName;
        /// <summary>
        /// Null means unset; the getter then reports false and field 6 is not written.
        /// </summary>
        private bool? _trackInstanceCount;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public APersistentObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"objectType", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string ObjectType
        {
            // Reports an empty string when unset, so readers can't tell unset from empty without
            // checking ObjectTypeSpecified.
            get { return _objectType ?? ""; }
            set { _objectType = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool ObjectTypeSpecified
        {
            get { return _objectType != null; }
            set
            {
                // Example: with the type unset, setting Specified to true stores the empty string
                // so that it is written; setting it to false on a set value clears it to null.
                if (value == (_objectType == null))
                    _objectType = value ? this.ObjectType : (string)null;
            }
        }
        private bool ShouldSerializeObjectType() { return ObjectTypeSpecified; }
        private void ResetObjectType() { ObjectTypeSpecified = false; }

        [ProtoMember(3, IsRequired = false, Name = @"classField", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public ClassFieldDefinition ClassField
        {
            get { return _classField; }
            set { _classField = value; }
        }

        [ProtoMember(4, IsRequired = false, Name = @"pojoMethod", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public POJOMethodDefinition PojoMethod
        {
            get { return _pojoMethod; }
            set { _pojoMethod = value; }
        }

        /// <summary>
        /// Like the other message fields, this carries a DefaultValue of null, and null leaves the
        /// field off the wire.
        /// </summary>
        [ProtoMember(5, IsRequired = false, Name = @"identifyingName", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public ObjectDataTransformer IdentifyingName
        {
            get { return _identifyingName; }
            set { _identifyingName = value; }
        }

        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"trackInstanceCount", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool TrackInstanceCount
        {
            get { return _trackInstanceCount ?? default(bool); }
            set { _trackInstanceCount = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool TrackInstanceCountSpecified
        {
            get { return _trackInstanceCount != null; }
            set
            {
                // Turning this on from unset stores false explicitly. Turning it off drops the
                // value. A request matching the current state leaves the flag untouched.
                if (value == (_trackInstanceCount == null))
                    _trackInstanceCount = value ? this.TrackInstanceCount : (bool?)null;
            }
        }
        /// <summary>
        /// Ties writing of field 6 to whether the flag was set; Reset makes it unset again.
        /// </summary>
        private bool ShouldSerializeTrackInstanceCount() { return TrackInstanceCountSpecified; }
        private void ResetTrackInstanceCount() { TrackInstanceCountSpecified = false; }

        /// <summary>
        /// Returns the holder for fields outside this contract, creating it only when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

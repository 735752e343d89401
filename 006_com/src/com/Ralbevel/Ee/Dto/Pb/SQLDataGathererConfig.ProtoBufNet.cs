/*
 * Describes an SQL data gatherer as a protobuf-net message that nests a parent gatherer config and
 * a string match. It adds an exclude type whose unset value reads as PREP_STATEMENT.
 * HasExcludeType tells a stored value apart from that fallback, and the extension store keeps
 * fields it does not recognise so they survive a round trip.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
using System.Xml.Serialization;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name="SQLDataGathererConfig")]
    internal class SQLDataGathererConfig : IExtensible
    {
        private ADataGathererConfig _parent;
        
        private StringMatch _match;
        
        private string _excludeType;
        
        private IExtension extensionObject;
        
        public SQLDataGathererConfig()
        {
        }
        
        [ProtoMember(1, IsRequired=false, Name="parent", DataFormat=global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValueAttribute(null)]
        public ADataGathererConfig Parent
        {
            get
            {
                return this._parent;
            }
            set
            {
                this._parent = value;
            }
        }
        
        [global::System.ComponentModel.DefaultValueAttribute(null), ProtoMember(2, IsRequired=false, Name="match", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public StringMatch Match
        {
            get
            {
                return this._match;
            }
            set
            {
                this._match = value;
            }
        }
        
        [ProtoMember(3, IsRequired=false, Name="excludeType", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string ExcludeType
        {
            get
            {
                // A null field means unset, and the getter returns the fallback without storing
                // it.
                return this._excludeType ?? "PREP_STATEMENT";
            }
            set
            {
                this._excludeType = value;
            }
        }

        /// <summary>
        /// Hidden from XmlSerializer and from property grids.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool HasExcludeType
        {
            get
            {
                return this._excludeType != null;
            }
            set
            {
                // Acts only when the request differs from the current state. Setting true on an
                // unset value stores the fallback PREP_STATEMENT, setting false clears the field
                // to null, and any other call leaves it unchanged.
                if (value == (this._excludeType == null))
                {
                    this._excludeType = value ? this.ExcludeType : null;
                }
            }
        }

        IExtension IExtensible.GetExtensionObject(bool b)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, b);
        }
    }
}

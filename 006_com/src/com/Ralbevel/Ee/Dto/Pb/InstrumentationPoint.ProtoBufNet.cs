/*
 * Holds one instrumentation point as a protobuf-net message: an optional parent and method
 * definition, repeated custom metric definitions, data gatherer configurations and business
 * transaction ids, and an optional flag for applying to all transactions. Message fields use null
 * for absence. The flag uses a nullable backing field so that unset can be told apart from false.
 * The lists are created once and filled in place. Fields read from the wire that this contract
 * does not know are kept in the extension object, so they survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using com.ralbevel.ee.dto.pb;
using ProtoBuf;

namespace com.ralbevel.ee.dto.pb
{
    [Serializable, ProtoContract(Name = @"InstrumentationPoint")]
    internal class InstrumentationPoint : IExtensible
    {
        private APersistentObject _parent;
        private POJOMethodDefinition _methodDefinition;
        private readonly List<InfoPointMetricDefinition> _customMetricDefinitions = new List<InfoPointMetricDefinition>();
        private readonly List<MethodInvocationDataGathererConfig> _dataGathererConfigurations = new List<MethodInvocationDataGathererConfig>();
        /// <summary>
        /// Null means the flag was never set; the public property then reports false and field 5 is
        /// left off the wire.
        /// </summary>
        private bool? _applyForAllTransactions;
        private readonly List<long> _businessTransactionIds = new List<long>();
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = false, Name = @"parent", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public APersistentObject Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        [ProtoMember(2, IsRequired = false, Name = @"methodDefinition", DataFormat = global::ProtoBuf.DataFormat.Default), DefaultValue(null)]
        public POJOMethodDefinition MethodDefinition
        {
            get { return _methodDefinition; }
            set { _methodDefinition = value; }
        }

        /// <summary>
        /// Get-only and backed by a readonly list created with the object, so it is never null;
        /// deserialization appends to it, and callers must fill it in place rather than assign a
        /// new list.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"customMetricDefinitions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<InfoPointMetricDefinition> CustomMetricDefinitions
        {
            get { return _customMetricDefinitions; }
        }

        [ProtoMember(4, IsRequired = false, Name = @"dataGathererConfigurations", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<MethodInvocationDataGathererConfig> DataGathererConfigurations
        {
            get { return _dataGathererConfigurations; }
        }

        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"applyForAllTransactions", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool ApplyForAllTransactions
        {
            get { return _applyForAllTransactions ?? default(bool); }
            set { _applyForAllTransactions = value; }
        }
        [XmlIgnore, Browsable(false)]
        public bool ApplyForAllTransactionsSpecified
        {
            get { return _applyForAllTransactions != null; }
            set
            {
                // Acts only when the request changes state. Example: with the flag unset, setting
                // this to true stores the getter's current value (false), so an explicit false
                // will now be written. Setting it to false on a set flag clears it back to null.
                // Any other call changes nothing.
                if (value == (_applyForAllTransactions == null))
                    _applyForAllTransactions = value ? this.ApplyForAllTransactions : (bool?)null;
            }
        }
        /// <summary>
        /// Found by naming convention, so field 5 is written only when the flag has been set; Reset
        /// returns it to unset.
        /// </summary>
        private bool ShouldSerializeApplyForAllTransactions() { return ApplyForAllTransactionsSpecified; }
        private void ResetApplyForAllTransactions() { ApplyForAllTransactionsSpecified = false; }

        /// <summary>
        /// TwosComplement writes each id as a plain varint rather than a zigzag one, so a negative
        /// id takes ten bytes.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"businessTransactionIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<long> BusinessTransactionIds
        {
            get { return _businessTransactionIds; }
        }

        /// <summary>
        /// Returns the holder for fields outside this contract; with createIfMissing false it
        /// returns null if none has been created or read.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}

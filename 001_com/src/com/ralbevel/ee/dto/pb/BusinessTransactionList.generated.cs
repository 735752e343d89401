/*
 * Wraps a sequence of BusinessTransaction messages so that a collection can travel as a single
 * protobuf-net message under repeated field 2.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace com.ralbevel.ee.dto.pb
{
    /// <summary>
    /// Transport holder for collection of BusinessTransactions
    /// </summary>
    [global::System.Serializable]
    [global::ProtoBuf.ProtoContract(Name=@"BusinessTransactionList")]
    internal class BusinessTransactionList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and never null. Deserialization appends each decoded element to this list, so
        /// reading into an instance that already holds items adds to them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<BusinessTransaction> _businesstransactionList = new global::System.Collections.Generic.List<BusinessTransaction>();
        [global::ProtoBuf.ProtoMember(2, Name=@"businesstransactionList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<BusinessTransaction> businesstransactionList
        {
            get { return _businesstransactionList; }
        }
        
        /// <summary>
        /// Keeps fields this contract does not declare, such as any other field number, for
        /// round-tripping.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  
}

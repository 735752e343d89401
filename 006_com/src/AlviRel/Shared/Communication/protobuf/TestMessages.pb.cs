/*
 * Defines a protobuf-net contract with one optional signed 32-bit integer at field number 1,
 * defaulting to 0. The extension slot keeps fields that this contract does not declare, so they
 * can be written back out.
 */
namespace AlviRel.Shared.Communication.protobuf
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable, ProtoContract(Name="TestMessage")]
    internal class TestMessage : IExtensible
    {
        private int _testField;
        private IExtension extensionObject;

        [DefaultValue(0), ProtoMember(1, IsRequired=false, Name="testField", DataFormat=DataFormat.TwosComplement)]
        public int testField
        {
            get
            {
                return this._testField;
            }
            set
            {
                this._testField = value;
            }
        }
		
        /// <summary>
        /// Hands protobuf-net the lazily created extension store; the store is only created when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}

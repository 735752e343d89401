/*
 * Carries one snapshot as a protobuf-net message: a CallGraph and a CallerStack as nested
 * messages, plus a compression flag, a byte payload and an original length. The three scalar
 * fields use nullable backing storage with Specified, ShouldSerialize and Reset members, so each
 * is written only when present. No compression or decompression happens here; the class only holds
 * what callers put in.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
namespace com.ralbevel.ee.dto.pb {
    [global::System.Serializable, ProtoBuf.ProtoContract(Name=@"TransactionSnapshotData")]
    internal class TransactionSnapshotData : global::ProtoBuf.IExtensible {
        private CallGraph _callGraph=null;
        private CallerStack _callerStack=null;
        private bool? _isCompressed=null;
        private byte[] _compressedData=null;
        private int? _originalLength=null;
        /// <summary>
        /// Field numbering starts at 2, so tag 1 has no property, and any such incoming field is
        /// kept in the extension object.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"callGraph", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CallGraph callGraph {
            get { return _callGraph; }
            set { _callGraph = value; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"callerStack", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public CallerStack callerStack {
            get { return _callerStack; }
            set { _callerStack = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"isCompressed", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isCompressed {
            // Reads false when unset, which looks the same as an explicit false;
            // isCompressedSpecified separates the two cases.
            get { return _isCompressed ?? default(bool); }
            set { _isCompressed = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool isCompressedSpecified {
            get { return _isCompressed != null; }
            set {
                if (value == (_isCompressed==null)) _isCompressed = value ? this.isCompressed : (bool?)null;
            }
        }
        private bool ShouldSerializeisCompressed() { return isCompressedSpecified; }
        private void ResetisCompressed() { isCompressedSpecified = false; }
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"compressedData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public byte[] compressedData {
            // For an array the fallback is null, so unlike the string fields in these messages, an
            // unset payload reads as null. Callers must check for null before using it.
            get { return _compressedData ?? default(byte[]); }
            set { _compressedData = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool compressedDataSpecified {
            get { return _compressedData != null; }
            set {
                if (value == (_compressedData==null)) _compressedData = value ? this.compressedData : (byte[])null;
            }
        }
        private bool ShouldSerializecompressedData() { return compressedDataSpecified; }
        private void ResetcompressedData() { compressedDataSpecified = false; }
        /// <summary>
        /// TwosComplement writes a plain varint, so small non-negative lengths stay short, while a
        /// negative length takes ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"originalLength", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int originalLength {
            // Reads 0 when unset; originalLengthSpecified distinguishes that from a stored 0.
            get { return _originalLength ?? default(int); }
            set { _originalLength = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool originalLengthSpecified {
            get { return _originalLength != null; }
            set {
                // For example, with the field null, originalLengthSpecified = true stores 0 and
                // makes the field present. Setting it to false later clears the field back to
                // null.
                if (value == (_originalLength==null)) _originalLength = value ? this.originalLength : (int?)null;
            }
        }
        private bool ShouldSerializeoriginalLength() { return originalLengthSpecified; }
        private void ResetoriginalLength() { originalLengthSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
          { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}

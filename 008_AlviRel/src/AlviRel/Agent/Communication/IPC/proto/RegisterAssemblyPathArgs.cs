/*
 * protobuf-net message with one optional string, path, under tag 1, plus the usual extension store
 * for unknown fields.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace AlviRel.Agent.Communication.IPC.proto
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"RegisterAssemblyPathArgs")]
    internal sealed class RegisterAssemblyPathArgs : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as "" to match the DefaultValue, so an unset path is not written and reads back
        /// as an empty string.
        /// </summary>
        private string _path = "";


        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"path", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [DefaultValue("")]
        public string path
        {
            get { return _path; }
            set { _path = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;

        #region IExtensible Members

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}

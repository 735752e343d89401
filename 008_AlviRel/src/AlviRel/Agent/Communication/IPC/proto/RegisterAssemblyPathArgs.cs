using System;
using System.ComponentModel;
using AlviRel.ProtoBufNet;

namespace AlviRel.Agent.Communication.IPC.proto
{
    /// <summary>
    /// Request carrying one assembly path to register.
    /// </summary>
    [global::System.Serializable, global::AlviRel.ProtoBufNet.ProtoContract(Name = @"RegisterAssemblyPathArgs")]
    internal sealed class RegisterAssemblyPathArgs : global::AlviRel.ProtoBufNet.IExtensible
    {
        /// <summary>
        /// Defaults to an empty string, so an omitted path reads as "" rather than null.
        /// </summary>
        private string _path = "";


        [global::AlviRel.ProtoBufNet.ProtoMember(1, IsRequired = false, Name = @"path", DataFormat = global::AlviRel.ProtoBufNet.DataFormat.Default)]
        [DefaultValue("")]
        public string path
        {
            get { return _path; }
            set { _path = value; }
        }

        private global::AlviRel.ProtoBufNet.IExtension extensionObject;

        #region IExtensible Members

        global::AlviRel.ProtoBufNet.IExtension global::AlviRel.ProtoBufNet.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::AlviRel.ProtoBufNet.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        #endregion
    }
}

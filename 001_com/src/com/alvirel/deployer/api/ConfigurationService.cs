/*
 * Defines protobuf-net contracts for deployer configuration data: a JavaAgent message carrying a
 * required timestamp, a list of AgentDownload entries and an optional JavaAgentConf, plus
 * DotNetAgentConf, Result and Account messages. Optional string members are stored as null while
 * unset. Their getters turn null into "", and a matching HasX property tells unset apart from set.
 * Every class implements IExtensible, so unrecognized fields are kept across a round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using com.alvirel.deployer.api;
using System.Xml;
using AlviRel.Agent.Log;
using AlviRel.Agent.Conf;

namespace com.alvirel.deployer.api
{
    /// <summary>
    /// Timestamp is required, so it is written even when it is 0. AgentDownloads is written only
    /// when it has items, and Conf only when it is non-null.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JavaAgent")]
    internal class JavaAgent : global::ProtoBuf.IExtensible
    {
        private long _timestamp;
        private JavaAgentConf _conf = null;
        private readonly global::System.Collections.Generic.List<AgentDownload> _agent_download = new global::System.Collections.Generic.List<AgentDownload>();
        
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Written as a 64-bit varint: small non-negative values take a few bytes, and negative
        /// values take ten.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
        /// <summary>
        /// Repeated nested message: each AgentDownload is written as its own length-delimited entry
        /// under tag 2, in list order, and decoded entries are appended to this readonly list.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name=@"agent_download", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<AgentDownload> AgentDownloads
        {
            get { return _agent_download; }
        }

        /// <summary>
        /// Stays null when field 3 is absent from the input, so readers must check it for null
        /// before using it.
        /// </summary>
        [global::System.ComponentModel.DefaultValue(null)]
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"conf", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public JavaAgentConf Conf
        {
            get { return _conf; }
            set { _conf = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
    /// <summary>
    /// Stores Config as null while it is unset; the getter maps null to "", and HasConfig reports
    /// whether a value is held.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DotNetAgentConf")]
        internal class DotNetAgentConf : global::ProtoBuf.IExtensible
        {        
            private string _config = null;
            /// <summary>
            /// With DefaultValue(""), protobuf-net does not write an explicit empty string, so a
            /// Config of "" comes back unset (HasConfig false) after a round trip.
            /// </summary>
            [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"config", DataFormat = global::ProtoBuf.DataFormat.Default)]
            [global::System.ComponentModel.DefaultValue("")]
            public string Config
            {
                get { return _config ?? ""; }
                set { _config = value; }
            }
			
            [global::System.Xml.Serialization.XmlIgnoreAttribute]
            [global::System.ComponentModel.Browsable(false)]
            public bool HasConfig
            {
                get { return (_config != null); }
                // Acts only when the requested state differs from the current one. Setting true on
                // null stores the getter's "", and setting false on a held value resets it to
                // null. Setting true when already set, or false when already null, changes
                // nothing.
                set { if(value == (_config == null)) _config = value ? Config : (string) null; }
            }
			
            /// <summary>
            /// Private presence helpers that only delegate to HasConfig; ClearConfig has the same
            /// effect as setting HasConfig to false.
            /// </summary>
            private bool CheckConfigSet() { return this.HasConfig; }
            private void ClearConfig() { this.HasConfig = false; }
			
            private global::ProtoBuf.IExtension extensionObject;
			
            global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
                { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
  
    /// <summary>
    /// Uses the same null-means-unset pattern as DotNetAgentConf, applied to the single Ini string.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JavaAgentConf")]
    internal class JavaAgentConf : global::ProtoBuf.IExtensible
    {
        private string _ini = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ini", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Ini
        {
            get { return _ini ?? ""; }
            set { _ini = value; }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasIni
        {
            get { return (_ini != null); }
            // For example, with _ini null, setting HasIni true makes Ini "", and setting HasIni
            // false afterwards returns _ini to null.
            set { if (value == (_ini == null)) _ini = value ? Ini : (string)null; }
        }

        private bool CheckIniSet() { return this.HasIni; }
        private void ClearIni() { this.HasIni = false; }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Version and DownloadLink each follow the null-means-unset pattern independently, so an entry
    /// can hold either one without the other.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AgentDownload")]
    internal class AgentDownload : global::ProtoBuf.IExtensible
    {
        private string _version = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string Version
        {
            get { return _version ?? ""; }
            set { _version = value; }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasVersion
        {
            get { return (_version != null); }
            // Setting true on an unset Version stores "", so HasVersion can be true while Version
            // is empty.
            set { if(value == (_version == null)) _version = value ? Version : (string) null; }
        }

        private bool CheckVersionSet() { return this.HasVersion; }
        private void ClearVersion() { this.HasVersion = false; }

        private string _download_link = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"download_link", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string DownloadLink
        {
            get { return _download_link ?? ""; }
            set { _download_link = value; }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasDownloadLink
        {
            get { return (_download_link != null); }
            // Setting true on an unset link stores "", so a true HasDownloadLink does not by
            // itself mean a non-empty link.
            set { if(value == (_download_link == null)) _download_link = value ? DownloadLink : (string) null; }
        }

        private bool CheckDownloadLinkSet() { return this.HasDownloadLink; }
        private void ClearDownloadLink() { this.HasDownloadLink = false; }

        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Status is required, so it is written even for Success, whose value is 0. Details is optional
    /// and omitted while null. Field numbers here begin at 2.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Result")]
   internal class Result : global::ProtoBuf.IExtensible
    {
        private Result.StatusCode _status;
        private string _details = null;


	        /// <summary>
	        /// The enum is written as a varint of its numeric value: Success encodes as 0 and
	        /// Failure as 1.
	        /// </summary>
	        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
	        public Result.StatusCode Status
	        {
		        get { return _status;}
		        set { _status = value;}
	        }
	        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"details", DataFormat = global::ProtoBuf.DataFormat.Default)]
	        public string Details
	        {
		        get {
			        return _details ?? "";
		        }
		      set {
			      _details = value;
		      }
	        }
	        [global::System.Xml.Serialization.XmlIgnoreAttribute]
	        [global::System.ComponentModel.Browsable(false)]
	        public bool HasDetails {
		        get { return (_details != null); }
		        // Setting false on a non-null Details resets it to null, so the member is no
		        // longer written; setting true on null stores "".
		        set { if (value == (_details == null)) _details = value ? Details : (string) (null); }
	        }
	        
	        private bool CheckDetailsSet() { return this.HasDetails; }
	        private void ClearDetails() { this.HasDetails = false; }
	        private global::ProtoBuf.IExtension extensionObject;
	        
	        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
	        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	        
	        /// <summary>
	        /// These numeric values are what goes over the wire, so renumbering a member changes
	        /// how data written with the old numbers is read.
	        /// </summary>
	        public enum StatusCode
	        {	
		        Success = 0,
		
		        Failure = 1
	        }

    }

    /// <summary>
    /// Key, Name and AccessKey use the same null-means-unset pattern; unlike DotNetAgentConf, none
    /// of them carries a DefaultValue attribute.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Account")]
    internal class Account : global::ProtoBuf.IExtensible
    {

        private string _key = null;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Key
        {
            get { return _key ?? ""; }
            set { _key = value; }
        }
   
        [global::System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasKey
        {
            get { return (_key != null); }
            // Setting true on a null key stores "", and setting false on a held key resets it to
            // null.
            set { if(value == (_key == null)) _key = value ? Key : (string) null; }
        }

        private string _name = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _name ?? ""; }
            set { _name = value; }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasName
        {
            get { return (_name != null); }
            set { if(value == (_name == null)) _name = value ? Name : (string) null; }
        }

        /// <summary>
        /// Private helpers that only read or reset HasName.
        /// </summary>
        private bool CheckNameSet() { return this.HasName; }
        private void ClearName() { this.HasName = false; }

        private string _access_key = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"access_key", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string AccessKey
        {
            get { return _access_key ?? ""; }
            set { _access_key = value; }
        }

        [global::System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.Browsable(false)]
        public bool HasAccessKey
        {
            get { return (_access_key != null); }
            set { if(value == (_access_key == null)) _access_key = value ? AccessKey : (string) null; }
        }

        /// <summary>
        /// Private helpers that only read or reset HasAccessKey; ClearAccessKey returns the field
        /// to null.
        /// </summary>
        private bool CheckAccessKeySet() { return this.HasAccessKey; }
        private void ClearAccessKey() { this.HasAccessKey = false; }

        /// <summary>
        /// Keeps unknown wire fields for this message, so re-serializing an Account read from newer
        /// data does not drop them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}

/*
 * A protobuf-serializable pair of tier and application names that identifies a controller
 * configuration context and compares by value. The two-argument constructor sets both names and
 * caches their text in Identifier. The parameterless one leaves both empty for the deserializer,
 * and Identifier stays null until GenerateIdentifier runs. Equals and GetHashCode look only at the
 * two names.
 */
using ProtoBuf;

namespace AlviRel.Agent.Conf {

    [System.Serializable, ProtoContract(Name=@"ControllerConfigurationContext")]  
    public class ControllerConfigurationContext : global::ProtoBuf.IExtensible
    {
        private string _tier = "";
        private string _application = "";
        public string Identifier;

        public ControllerConfigurationContext(string tierName, string appName)
        {
            tier = tierName;
            application = appName;
            GenerateIdentifier();
        }

        public ControllerConfigurationContext()
        {
        }

        public void GenerateIdentifier()
        {
            // Identifier is a snapshot, so later changes to tier or application reach it only when
            // this is called again.
            Identifier = ToString();
        }
        public override bool Equals(object obj)
        {
            var context = obj as ControllerConfigurationContext;
            if (context == null)
                return false;
            // Names are compared case-sensitively, so "Web" and "web" are different contexts.
            if (!tier.Equals(context.tier))
                return false;
            if (!application.Equals(context.application))
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Both names carry the same weight, so swapped names share a hash, but Equals still
            // tells them apart.
            return 11 + 31 * tier.GetHashCode() + 31 * application.GetHashCode();
        }

        public override string ToString()
        {
			// For example, tier "Web" and application "Shop" give "Web Shop".
			return $"{tier} {application}";
        }

        [ProtoMember(1, IsRequired = false, Name=@"tier", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string tier
        {
            get { return _tier; }
            set { _tier = value; }
        }
        [ProtoMember(2, IsRequired = false, Name=@"application", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
        public string application
        {
            get { return _application; }
            set { _application = value; }
        }

        /// <summary>
        /// Holds protobuf fields that neither member maps, so they are kept across a round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}

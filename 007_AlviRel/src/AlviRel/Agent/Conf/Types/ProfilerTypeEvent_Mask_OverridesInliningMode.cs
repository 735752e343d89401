using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace AlviRel.Agent.Conf.Types
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeEvent_Mask_OverridesInliningMode", Namespace = "", AnonymousType = true)]
    public enum ProfilerTypeEvent_Mask_OverridesInliningMode {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("auto")]
        Auto,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("on")]
        On,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("off")]
        Off,
    }
}

using System;
using System.CodeDom.Compiler;
using System.Xml;
using System.Xml.Serialization;

namespace AlviRel.Agent.Conf.Types
{
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transf" +
        "ormation_Type", Namespace = "", AnonymousType = true)]
    public enum ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("prologue")]
        Prologue,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("epilogue")]
        Epilogue,
    }
}

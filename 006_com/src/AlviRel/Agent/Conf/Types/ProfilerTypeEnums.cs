using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace AlviRel.Agent.Conf.Types
{
    [Serializable]
    [GeneratedCode("XmlSchemaClassGenerator", "2.0.425.0")]
    [XmlType("ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type", Namespace = "", AnonymousType = true)]
    public enum ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type
    {
        [XmlEnum("prologue")]
        Prologue = 0,

        [XmlEnum("epilogue")]
        Epilogue = 1,
    }

    [Serializable]
    [GeneratedCode("XmlSchemaClassGenerator", "2.0.425.0")]
    [XmlType("ProfilerTypeEvent_Mask_OverridesInliningMode", Namespace = "", AnonymousType = true)]
    public enum ProfilerTypeEvent_Mask_OverridesInliningMode
    {
        [XmlEnum("auto")]
        Auto = 0,

        [XmlEnum("on")]
        On = 1,

        [XmlEnum("off")]
        Off = 2,
    }
}

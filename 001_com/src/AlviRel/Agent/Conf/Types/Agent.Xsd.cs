/*
 * Enums generated from an XML schema, mapping the lowercase strings in agent configuration XML
 * onto C# values through XmlEnumAttribute, so the XML serializer reads and writes those strings
 * rather than the member names.
 */
namespace AlviRel.Agent.Conf.Types {

  #region Enums
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Trans" +
      "formation_Type", AnonymousType=true, Namespace="")]
    public enum ProfilerTypeAgent_Bootstrap_InstrumentationsInstrumentationMethod_Transformation_Type {

      /// <summary>
      /// Declared first, so its numeric value is 0, while BootstrapType.Prologue is 1; casting
      /// between the two enums would swap prologue and epilogue.
      /// </summary>
      [global::System.Xml.Serialization.XmlEnumAttribute("prologue")]
      Prologue,

      [global::System.Xml.Serialization.XmlEnumAttribute("epilogue")]
      Epilogue,
  }


  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("XmlSchemaClassGenerator", "2.0.425.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute("ProfilerTypeEvent_Mask_OverridesInliningMode", AnonymousType=true, Namespace="")]
    public enum ProfilerTypeEvent_Mask_OverridesInliningMode {

      /// <summary>
      /// Auto, On and Off take 0, 1 and 2 by declaration order, the same numbers as InliningAuto,
      /// InliningOn and InliningOff.
      /// </summary>
      [global::System.Xml.Serialization.XmlEnumAttribute("auto")]
      Auto,

      [global::System.Xml.Serialization.XmlEnumAttribute("on")]
      On,

      [global::System.Xml.Serialization.XmlEnumAttribute("off")]
      Off,
  }

  #endregion
}

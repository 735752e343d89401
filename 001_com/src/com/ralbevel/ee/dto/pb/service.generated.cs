namespace com.ralbevel.ee.dto.pb
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RawMetricValue")]
  internal class RawMetricValue : global::ProtoBuf.IExtensible
  {
    private long? _sum;
    private long? _count;
    private long? _min;
    private long? _max;
    private long? _current;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"sum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long sum
    {
      get { return _sum ?? default(long); }
      set { _sum = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool sumSpecified
    {
      get { return _sum != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _sum != null;
        if (shouldExist != doesExist) _sum = shouldExist ? sum : (long?)null;
      }
    }
    private bool ShouldSerializesum() { return sumSpecified; }
    private void ResetSum() { sumSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long count
    {
      get { return _count ?? default(long); }
      set { _count = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool countSpecified
    {
      get { return _count != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _count != null;
        if (shouldExist != doesExist) _count = shouldExist ? count : (long?)null;
      }
    }
    private bool ShouldSerializecount() { return countSpecified; }
    private void ResetCount() { countSpecified = false; }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"min", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long min
    {
      get { return _min ?? default(long); }
      set { _min = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool minSpecified
    {
      get { return _min != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _min != null;
        if (shouldExist != doesExist) _min = shouldExist ? min : (long?)null;
      }
    }
    private bool ShouldSerializemin() { return minSpecified; }
    private void ResetMin() { minSpecified = false; }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"max", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long max
    {
      get { return _max ?? default(long); }
      set { _max = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool maxSpecified
    {
      get { return _max != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _max != null;
        if (shouldExist != doesExist) _max = shouldExist ? max : (long?)null;
      }
    }
    private bool ShouldSerializemax() { return maxSpecified; }
    private void ResetMax() { maxSpecified = false; }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"current", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long current
    {
      get { return _current ?? default(long); }
      set { _current = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool currentSpecified
    {
      get { return _current != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _current != null;
        if (shouldExist != doesExist) _current = shouldExist ? current : (long?)null;
      }
    }
    private bool ShouldSerializecurrent() { return currentSpecified; }
    private void ResetCurrent() { currentSpecified = false; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AsyncTransactionConfig")]
  internal class AsyncTransactionConfig : global::ProtoBuf.IExtensible
  {
    private AAppConfigObject _parent;
    private string _configType;
    private POJOMethodDefinition _methodDefinition;
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"parent", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public AAppConfigObject parent
    {
      get { return _parent; }
      set { _parent = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"configType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string configType
    {
#if NET40 || DNXCORE50_PLUS || NET45
      get => _configType ?? "";
#else
      get { return _configType ?? ""; }
#endif
      set { _configType = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool configTypeSpecified
    {
#if NET40 || DNXCORE50_PLUS || NET45
      get => _configType != null;
      set
      {
        bool shouldExist = value;
        bool doesExist = _configType != null;
        if (shouldExist != doesExist) _configType = shouldExist ? configType : null;
      }
#else
      get { return _configType != null; }
      set
      {
        bool shouldExist = value;
        bool doesExist = _configType != null;
        if (shouldExist != doesExist) _configType = shouldExist ? configType : null;
      }
#endif
    }
    private bool ShouldSerializeconfigType() => configTypeSpecified;
    private void ResetConfigType() => configTypeSpecified = false;

    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"methodDefinition", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(null)]
    public POJOMethodDefinition methodDefinition
    {
      get { return _methodDefinition; }
      set { _methodDefinition = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ADStackTraceElement")]
  internal class ADStackTraceElement : global::ProtoBuf.IExtensible
  {
    private string _className;
    private string _methodName;
    private string _fileName;
    private int? _lineNumber;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string className
    {
      get { return _className ?? ""; }
      set { _className = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool classNameSpecified
    {
      get { return _className != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _className != null;
        if (shouldExist != doesExist) _className = shouldExist ? className : null;
      }
    }
    private bool ShouldSerializeclassName() { return classNameSpecified; }
    private void ResetClassName() { classNameSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"methodName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string methodName
    {
      get { return _methodName ?? ""; }
      set { _methodName = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool methodNameSpecified
    {
      get { return _methodName != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _methodName != null;
        if (shouldExist != doesExist) _methodName = shouldExist ? methodName : null;
      }
    }
    private bool ShouldSerializemethodName() { return methodNameSpecified; }
    private void ResetMethodName() { methodNameSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fileName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string fileName
    {
#if NET40 || DNXCORE50_PLUS || NET45
      get => _fileName ?? "";
#else
      get { return _fileName ?? ""; }
#endif
      set { _fileName = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool fileNameSpecified
    {
#if NET40 || DNXCORE50_PLUS || NET45
      get => _fileName != null;
      set
      {
        bool shouldExist = value;
        bool doesExist = _fileName != null;
        if (shouldExist != doesExist) _fileName = shouldExist ? fileName : null;
      }
#else
      get { return _fileName != null; }
      set
      {
        bool shouldExist = value;
        bool doesExist = _fileName != null;
        if (shouldExist != doesExist) _fileName = shouldExist ? fileName : null;
      }
#endif
    }
    private bool ShouldSerializefileName() => fileNameSpecified;
    private void ResetFileName() => fileNameSpecified = false;

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"lineNumber", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lineNumber
    {
      get { return _lineNumber ?? default(int); }
      set { _lineNumber = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool lineNumberSpecified
    {
      get { return _lineNumber != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _lineNumber != null;
        if (shouldExist != doesExist) _lineNumber = shouldExist ? lineNumber : (int?)null;
      }
    }
    private bool ShouldSerializelineNumber() { return lineNumberSpecified; }
    private void ResetLineNumber() { lineNumberSpecified = false; }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ADThrowable")]
  internal class ADThrowable : global::ProtoBuf.IExtensible
  {
    private readonly global::System.Collections.Generic.List<ADStackTraceElement> _adStackTraceElements = new global::System.Collections.Generic.List<ADStackTraceElement>();
    private string _className;
    
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"className", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string className
    {
      get { return _className ?? ""; }
      set { _className = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool classNameSpecified
    {
      get { return _className != null; }
      set 
      {
        bool shouldExist = value;
        bool doesExist = _className != null;
        if (shouldExist != doesExist) _className = shouldExist ? className : null;
      }
    }
    private bool ShouldSerializeclassName() { return classNameSpecified; }
    private void ResetClassName() { classNameSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(3, Name=@"adStackTraceElements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ADStackTraceElement> adStackTraceElements
    {
      get { return _adStackTraceElements; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ADThrowableList")]
  internal class ADThrowableList : global::ProtoBuf.IExtensible
  {
    private readonly global::System.Collections.Generic.List<ADThrowable> _adthrowableList = new global::System.Collections.Generic.List<ADThrowable>();
    [global::ProtoBuf.ProtoMember(2, Name=@"adthrowableList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<ADThrowable> adthrowableList
    {
      get { return _adthrowableList; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}

/*
 * Holds one performance counter's category, name and instance as a protobuf-net message. It is
 * filled either from an agent configuration entry or left empty, and unknown wire fields are kept
 * in an extension object.
 */
using AlviRel.Agent.Conf.Types;
using ProtoBuf;
using System;
using System.ComponentModel;

namespace AlviRel.Agent.Conf
{
  [Serializable]
  [ProtoContract(Name = "PerfCounterConfiguration")]
  public class PerfCounterConfiguration : IExtensible
  {
    private IExtension extensionObject;
    private string _catagory = "";
    private string _name = "";
    private string _instance = "";
    /// <summary>
    /// Copies the three values from the configuration entry as they are. A null perfCounter throws
    /// NullReferenceException, and null values are stored unchanged.
    /// </summary>
    public PerfCounterConfiguration(MachineAgentTypePerfcountersPerfcounter perfCounter)
    {
      this.catagory = perfCounter.cat;
      this.name = perfCounter.name;
      this.instance = perfCounter.instance;
    }

    /// <summary>
    /// Sets all three fields to empty strings, which match each property's DefaultValue, so
    /// protobuf-net can skip them when writing.
    /// </summary>
    public PerfCounterConfiguration()
    {
      this._catagory = "";
      this._name = "";
      this._instance = "";
    }

    /// <summary>
    /// Field numbers 1 to 3 identify these values on the wire, so changing them breaks reading of
    /// data already serialized.
    /// </summary>
    [ProtoMember(1, IsRequired = false, Name = "catagory", DataFormat = DataFormat.Default), DefaultValue("")]
    public string catagory
    {
      get
      {
        return this._catagory;
      }
      set
      {
        this._catagory = value;
      }
    }

    [ProtoMember(2, IsRequired = false, Name = "name", DataFormat = DataFormat.Default), DefaultValue("")]
    public string name
    {
      get
      {
        return this._name;
      }
      set
      {
        this._name = value;
      }
    }

    [ProtoMember(3, IsRequired = false, Name = "instance", DataFormat = DataFormat.Default), DefaultValue("")]
    public string instance
    {
      get
      {
        return this._instance;
      }
      set
      {
        this._instance = value;
      }
    }

    /// <summary>
    /// protobuf-net creates the extension store lazily when createIfMissing is true, so fields with
    /// unrecognized numbers survive a read and a re-write.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }
  }
}

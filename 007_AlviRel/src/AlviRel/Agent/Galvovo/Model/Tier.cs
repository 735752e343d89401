using System;
using System.Xml.Serialization;
using AlviRel.Infrastructure.Common.Collections;

namespace AlviRel.Agent.Galvovo.Model
{
  /// <summary>
  /// Defines a Tier, or back end for the app agent
  /// </summary>
  public class Tier : Item
  {
    private const string DefaultAgentTypeName = "DOT_NET_APP_AGENT";

    /// <summary>
    /// Type is set to the .NET agent type name only here. A null nodes argument gets a fresh empty
    /// list, and a supplied list is used as given.
    /// </summary>
    public Tier(string name, NameSearchableItemList<Application> nodes = null, bool canDelete = true)
      : base(name)
    {
      CanDelete = canDelete;
      Applications = nodes ?? new NameSearchableItemList<Application>();
      Type = DefaultAgentTypeName;
    }

    /// <summary>
    /// Parameterless path used by deserialization. Type stays null and CanDelete false, since
    /// neither is serialized.
    /// </summary>
    public Tier()
    {
      Applications = new NameSearchableItemList<Application>();
    }

    [XmlArray("applications")]
    [XmlArrayItem("application")]
    public NameSearchableItemList<Application> Applications { get; set; }

    /// <summary>
    /// Not written to XML, so only the named constructor can make a tier deletable.
    /// </summary>
    [XmlIgnore]
    public bool CanDelete { get; private set; }

    /// <summary>
    /// The Controller application ID
    /// </summary>
    [XmlIgnore]
    public string ID { get; set; }

    [XmlIgnore]
    public string TypDescription { get; set; }

    [XmlIgnore]
    public string Type { get; set; }

    /// <summary>
    /// Number of registered nodes in this backend
    /// </summary>
    [XmlIgnore]
    public string NumberOfNodes { get; set; }

    /// <summary>
    /// Display details of the tier
    /// </summary>
    [XmlIgnore]
    public string DisplayDetails => $"{Name} [ID: {ID} Type: {TypDescription}]";

    public override string ToString()
    {
      return Name;
    }
  }
}

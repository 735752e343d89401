/*
 * A named agent service with its own configuration properties, an enabled flag stored as an XML
 * attribute, and a dependencies string stored as the service-dependencies element.
 */
using System.Xml.Serialization;
using AlviRel.Infrastructure.Common.Collections;

namespace AlviRel.Agent.Galvovo.Model
{
  public class AgentService : Item
  {
    private const string DefaultDependencies = "";

    public AgentService(string name, bool enabled = true, string dependencies = DefaultDependencies)
      : base(name)
    {
      ConfigurationProperties = new NameSearchableItemList<ConfigurationProperty>();
      Dependendencies = dependencies;
      Enabled = enabled;
    }

    /// <summary>
    /// Parameterless constructor leaves Enabled false, while the public one defaults it to true;
    /// both start with an empty property list and empty dependencies.
    /// </summary>
    private AgentService()
    {
      ConfigurationProperties = new NameSearchableItemList<ConfigurationProperty>();
      Dependendencies = DefaultDependencies;
    }

    public NameSearchableItemList<ConfigurationProperty> ConfigurationProperties { get; set; }

    [XmlAttribute("enabled")]
    public bool Enabled { get; set; }

    [XmlElement(ElementName = "service-dependencies")]
    public string Dependendencies { get; set; }
  }
}

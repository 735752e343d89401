/*
 * Groups an application agent's behavior settings: named configuration properties, agent services
 * and interceptors. Each is held in a name-searchable list and serialized as an XML array using
 * the element names given on its property.
 */
using System.Xml.Serialization;
using AlviRel.Infrastructure.Common.Collections;

namespace AlviRel.Agent.Galvovo.Model
{
  public class AppAgentBehavior : Item
  {
    public AppAgentBehavior(string name)
      : base(name)
    {
      ConfigurationProperties = new NameSearchableItemList<ConfigurationProperty>();
      AgentServices = new NameSearchableItemList<AgentService>();
      Interceptors = new NameSearchableItemList<Interceptor>();
    }

    /// <summary>
    /// Both constructors create all three lists, so callers can add to them without a null check.
    /// </summary>
    public AppAgentBehavior()
    {
      ConfigurationProperties = new NameSearchableItemList<ConfigurationProperty>();
      AgentServices = new NameSearchableItemList<AgentService>();
      Interceptors = new NameSearchableItemList<Interceptor>();
    }

    [XmlArray("configuration-properties")]
    [XmlArrayItem("property")]
    public NameSearchableItemList<ConfigurationProperty> ConfigurationProperties { get; set; }

    [XmlArray("agent-services")]
    [XmlArrayItem("agent-service")]
    public NameSearchableItemList<AgentService> AgentServices { get; set; }

    [XmlArray("interceptors")]
    [XmlArrayItem("interceptor")]
    public NameSearchableItemList<Interceptor> Interceptors { get; set; }
  }
}

/*
 * A named controller application holding its tiers, serialized as a tiers XML array; both
 * constructors create the tier list so it is non-null after construction.
 */
using System.Xml.Serialization;
using AlviRel.Infrastructure.Common.Collections;

namespace AlviRel.Agent.Galvovo.Model
{
  public class ControllerApplication : Item
  {
    public ControllerApplication(string name)
      : base(name)
    {
      Tiers = new NameSearchableItemList<Tier>();
    }

    private ControllerApplication()
    {
      Tiers = new NameSearchableItemList<Tier>();
    }

    [XmlArray("tiers")]
    [XmlArrayItem("tier")]
    public NameSearchableItemList<Tier> Tiers { get; protected set; }
  }
}

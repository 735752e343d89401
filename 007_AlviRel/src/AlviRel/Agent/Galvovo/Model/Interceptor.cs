/*
 * Names an interceptor and records whether it is disabled; the flag is serialized as the disable
 * XML attribute and is false unless set.
 */
using System.Xml.Serialization;
using AlviRel.Infrastructure.Common.Collections;

namespace AlviRel.Agent.Galvovo.Model
{
  public class Interceptor : Item
  {
    private const bool DefaultIsDisabled = false;

    public Interceptor(string name, bool isDisabled = DefaultIsDisabled)
      : base(name)
    {
      IsDisabled = isDisabled;
    }

    private Interceptor()
    {
      IsDisabled = DefaultIsDisabled;
    }

    /// <summary>
    /// Will be true if disabled.
    /// </summary>
    [XmlAttribute("disable")]
    public bool IsDisabled { get; set; }
  }
}

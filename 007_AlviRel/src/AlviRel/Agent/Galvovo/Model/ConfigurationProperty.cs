/*
 * Pairs a property name with a string value, serialized as the value XML attribute.
 */
using System;
using System.Xml.Serialization;

using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Properties;

namespace AlviRel.Agent.Galvovo.Model
{
  public class ConfigurationProperty : Item
  {
    /// <exception cref="ArgumentException"></exception>
    public ConfigurationProperty(string name, string value)
      : base(name)
    {
      Value = value;

      // A null or empty value throws even though Value was already set; the parameterless
      // constructor skips this check.
      if (string.IsNullOrEmpty(value))
      {
        throw new ArgumentException(Resources.ConfigurationProperty_ConfigurationPropertyNotFound);
      }
    }

    public ConfigurationProperty()
    {
    }

    [XmlAttribute("value")]
    public string Value { get; set; }
  }
}

using System.Xml.Serialization;
using AlviRel.Infrastructure.Common.Collections;

namespace AlviRel.Agent.Galvovo.Model
{
  /// <summary>
  /// Defines an IIS application that can be selected in the Galvovo wizard
  /// </summary>
  public class Application : Item
  {
    private const string DefaultApplicationName = "";

    /// <summary>
    /// An application is treated as an IIS application unless told otherwise. The type attribute
    /// defaults to an empty string, and AppAgentBehavior stays null until it is assigned or
    /// deserialized.
    /// </summary>
    public Application(string name, bool isIisApplication = true, bool endUserMonitoringEnable = false, string applicationName = DefaultApplicationName)
      : base(name)
    {
      IsIisApplication = isIisApplication;
      EndUserMonitoringEnabled = endUserMonitoringEnable;
      ApplicationName = applicationName;
    }

    /// <summary>
    /// For XmlSerializer only. All flags start false and ApplicationName and AppAgentBehavior start
    /// null until the XML is read.
    /// </summary>
    private Application()
    {
    }

    /// <summary>
    /// Name attribute of application
    /// </summary>
    /// <example>
    /// <application id="android" type="Android" endUserMonitoring="false">
    ///     <appAgentBehavior/>
    /// </application>
    /// </example>
    [XmlAttribute("type")]
    public string ApplicationName { get; set; }

    /// <summary>
    /// True if this is an IIS application.
    /// </summary>
    [XmlAttribute("iisApplication")]
    public bool IsIisApplication { get; set; }

    /// <summary>
    /// Indicates whether or not this application is enabled for end use monitoring.
    /// </summary>
    [XmlAttribute("endUserMonitoring")]
    public bool EndUserMonitoringEnabled { get; set; }

    /// <summary>
    /// Configuration of Application Agent server agent behavior.
    /// </summary>
    [XmlElement(ElementName = "appAgentBehavior")]
    public AppAgentBehavior AppAgentBehavior { get; set; }
  }
}

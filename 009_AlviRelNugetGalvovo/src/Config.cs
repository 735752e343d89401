/*
 * Plain mutable property bag with no validation or defaults: every member is an auto-property, and
 * the port and the modification time are held as unparsed strings.
 */
namespace AlviRel.Nuget.Galvovo
{
    /// <summary>
    /// Holds the configuration values of the agent installation.
    /// </summary>
    public class Config
    {
        public string ControllerHost { get; set; }
        public string ControllerPort { get; set; }
        public string AccountName { get; set;}
        public string AccountKey { get; set; }
        public string AppName { get; set;}
        public bool SSLEnabled { get; set; }
        public string LastTimeModified { get; set; }
        public bool InstallationAborted { get; set; }
        public bool IsWebApp { get; set; }
    }
}

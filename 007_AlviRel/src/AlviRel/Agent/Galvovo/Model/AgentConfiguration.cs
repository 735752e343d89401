using System;
using System.Xml.Serialization;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Properties;
using AlviRel.Infrastructure.Windows.Authentication;

namespace AlviRel.Agent.Galvovo.Model
{
  /// <summary>
  /// Controller connection settings, serialized to XML under the element names on each property,
  /// plus the logic that checks them before any connection is attempted.
  /// </summary>
  public class AgentConfiguration
  {
    private const string DefaultPortNumber = "8090";
    private const string HttpPrefix = "http";
    private const string HttpsPrefix = "https";
    private const string BaseUrlString = "{0}://{1}:{2}/controller";

    [NonSerialized]
    private static Logger _logger;

    private string portNumber;
    private string accountName;
    private string accessKey;
    private string proxyPortNumber;
    private string address;
    private string proxyAddress;
    private string logFileDirectory;

    /// <summary>
    /// Null address, port, account name or access key become empty strings. Proxy values are passed
    /// to their setters as given. Both collections are created here, so they are non-null once
    /// construction finishes.
    /// </summary>
    public AgentConfiguration(string address = "", string portNumber = DefaultPortNumber, string accountName = "", string accessKey = "", bool isSslEnabled = false, string proxyAddress = "", string proxyPortNumber = "", bool eum = false, bool useProxy = false, bool isTls12Enabled = false)
    {
      Accounts = new NameSearchableItemList<Account>();
      ControllerApplications = new NameSearchableItemList<ControllerApplication>();

      Address = address ?? string.Empty;
      PortNumber = portNumber ?? string.Empty;
      AccountName = accountName ?? string.Empty;
      AccessKey = accessKey ?? string.Empty;
      SslIsEnabled = isSslEnabled;
      Tls12IsEnabled = isTls12Enabled;
      ProxyAddress = proxyAddress;
      ProxyPortNumber = proxyPortNumber;
      UseProxy = useProxy;
      LogFileDirectory = string.Empty;
      EumEnabled = eum;
    }

    /// <summary>
    /// The Host Name or IP of the Controller
    /// </summary>
    [XmlElement(ElementName = "controller-host")]
    public string Address
    {
      get { return address; }
      set { address = AlviRel.Infrastructure.Common.StringExtensions.RemoveNewLineCharacters(value); }
    }

    /// <summary>
    /// The Port Number of the Controller
    /// </summary>
    [XmlElement(ElementName = "controller-port")]
    public string PortNumber
    {
      get { return portNumber; }
      // Every assignment to the port, including during deserialization, goes through
      // StringExtensions.RemoveAllNumberCharacters, so the stored value is whatever that helper
      // returns.
      set { portNumber = AlviRel.Infrastructure.Common.StringExtensions.RemoveAllNumberCharacters(value); }
    }

    /// <summary>
    /// The Account Name of the Controller (Controllers can function with multiple accounts)
    /// </summary>
    [XmlElement(ElementName = "account-name")]
    public string AccountName
    {
      get { return accountName; }
      set { accountName = AlviRel.Infrastructure.Common.StringExtensions.RemoveNewLineCharacters(value); }
    }

    /// <summary>
    /// The Account Access Key of the Controller
    /// </summary>
    [XmlElement(ElementName = "account-access-key")]
    public string AccessKey
    {
      get { return accessKey; }
      set { accessKey = AlviRel.Infrastructure.Common.StringExtensions.RemoveNewLineCharacters(value); }
    }

    /// <summary>
    /// True if SSL is Enabled
    /// </summary>
    [XmlElement(ElementName = "controller-ssl-enabled")]
    public bool SslIsEnabled { get; set; }

    /// <summary>
    /// True if TLS 1.2 is Enabled
    /// </summary>
    [XmlElement(ElementName = "tls12-enabled")]
    public bool Tls12IsEnabled { get; set; }

    /// <summary>
    /// True if Encryption is Enabled
    /// </summary>
    [XmlElement(ElementName = "controller-encryption-enabled")]
    public bool EncryptionIsEnabled { get; set; }

    /// <summary>
    /// The Address of the optional proxy
    /// </summary>
    [XmlElement(ElementName = "proxy-host")]
    public string ProxyAddress
    {
      get { return proxyAddress; }
      set { proxyAddress = AlviRel.Infrastructure.Common.StringExtensions.RemoveNewLineCharacters(value); }
    }

    /// <summary>
    /// The Port Number of the optional Proxy
    /// </summary>
    [XmlElement(ElementName = "proxy-port")]
    public string ProxyPortNumber
    {
      get { return proxyPortNumber; }
      set { proxyPortNumber = AlviRel.Infrastructure.Common.StringExtensions.RemoveAllNumberCharacters(value); }
    }

    /// <summary>
    /// True if Proxy is Enabled
    /// </summary>
    [XmlElement(ElementName = "proxy-enabled")]
    public bool UseProxy { get; set; }

    /// <summary>
    /// True if End User Monitoring is Enabled
    /// </summary>
    [XmlElement(ElementName = "eum-enabled")]
    public bool EumEnabled { get; set; }

    /// <summary>
    /// The REST API base Url based on the Controller Address, PortNumber and if SSL is enabled.
    /// </summary>
    public string BaseUrl
    {
      get
      {
        return string.Format(BaseUrlString, GetProtocol(), Address, PortNumber);
      }
    }

    /// <summary>
    /// Whether the configuration is for a controller running in multi tenant mode.
    /// </summary>
    [XmlIgnore]
    public bool IsRunningInMultiTenantMode
    {
      get
      {
        // A value in either field counts as multi-tenant. Supplying only one of the two makes
        // IsMultiTenantSettingsValid fail, and leaving both empty means single tenant.
        return !string.IsNullOrEmpty(AccountName) || !string.IsNullOrEmpty(AccessKey);
      }
    }

    /// <summary>
    /// Log File Directory
    /// </summary>
    public string LogFileDirectory
    {
      get { return logFileDirectory; }
      set { logFileDirectory = AlviRel.Infrastructure.Common.StringExtensions.RemoveNewLineCharacters(value); }
    }

    /// <summary>
    /// List of Accounts specifying accounts on this machine that can access the log file directory.
    /// </summary>
    [XmlArray("logFileFolderAccessPermissions")]
    [XmlArrayItem("account")]
    public NameSearchableItemList<Account> Accounts { get; set; }

    /// <summary>
    /// List of Controller specific applications in the user settings file.
    /// </summary>
    [XmlArray("controllerApplications")]
    [XmlArrayItem("controllerApplication")]
    public NameSearchableItemList<ControllerApplication> ControllerApplications { get; protected set; }

    #region Logger

    private static Logger Logger
    {
      // Created on first use without locking.
      get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "CommandLineConfiguration")); }
    }

    #endregion

    /// <summary>
    /// Validate the configuration to ensure that the application will be able to communicate with the Controller.
    /// It does not validate that it can connect, but will ensure that
    /// settings for Controller address, port number and proxy address, port number are valid.
    /// </summary>
    /// <returns>An ExtendedOperationResult. If the value is true, the errors list will be empty.</returns>
    public ExtendedOperationResult IsValidConfigurationForCommunication()
    {
      // Each check runs only while the result is still successful, so at most the first failing
      // setting is reported. The order is address, port, proxy, then tenant settings.
      var result = new ExtendedOperationResult();
      result.AddResult(IsAddressValid(Address, Resources.ControllerCommunicationConfiguration_AddressName));

      if (result)
      {
        result.AddResult(IsPortNumberValid(PortNumber, Resources.ControllerCommunicationConfiguration_PortName));
      }

      // Proxy settings are checked only when UseProxy is set, so a malformed proxy address is
      // ignored otherwise.
      if (result && UseProxy)
      {
        result.AddResult(IsAddressValid(ProxyAddress, Resources.ControllerCommunicationConfiguration_ProxyAddress));

        if (result)
        {
          result.AddResult(IsPortNumberValid(ProxyPortNumber, Resources.ControllerCommunicationConfiguration_ProxyPortName));
        }
      }
      if (result)
      {
        result.AddResult(IsMultiTenantSettingsValid());
      }

      return result;
    }

    private static OperationResult IsAddressValid(string address, string addressName)
    {
      OperationResult result;
      // Check if address is null or emptys
      if (string.IsNullOrEmpty(address))
      {
        result = new SimpleOperationResult(string.Format(Resources.ControllerCommunicationConfiguration_NotSpecified, addressName));
      }
      else
      {
        // Check if hostname is valid format
        if ((Uri.CheckHostName(address) == UriHostNameType.Unknown))
        {
          result = new SimpleOperationResult(string.Format(Resources.ControllerCommunicationConfiguration_InvalidAdress, addressName));
        }
        else
        {
          result = new SimpleOperationResult();
        }
      }
      // Return IP address result
      return result;
    }

    private static OperationResult IsPortNumberValid(string portNumber, string portName)
    {
      OperationResult result;
      // Check port number for emptiness
      if (string.IsNullOrEmpty(portNumber))
      {
        result = new SimpleOperationResult(string.Format(Resources.ControllerCommunicationConfiguration_NotSpecified, portName));
      }
      else
      {
        // Check if it's a valid integer value
        try
        {
          // Accepts any unsigned 32-bit value, so "0" and "70000" both pass. Negative or
          // non-numeric text throws, and the exception is logged and turned into an error result.
          Convert.ToUInt32(portNumber);
          result = new SimpleOperationResult();
        }
        catch (Exception ex)
        {
          Logger.LogException(ex);
          result = new SimpleOperationResult(string.Format(Resources.ControllerCommunicationConfiguration_InvalidPortNumber, portName));
        }
      }
      return result;
    }

    /// <summary>
    /// Validates that if the configuration is for a multi tenant controller, that the account name and access key are specified.
    /// </summary>
    private OperationResult IsMultiTenantSettingsValid()
    {
      OperationResult result;

      if (IsRunningInMultiTenantMode)
      {
        // Reached only in multi-tenant mode, so this fails exactly when one of the two values is
        // present and the other is empty.
        if (string.IsNullOrEmpty(AccountName) || string.IsNullOrEmpty(AccessKey))
        {
          result = new SimpleOperationResult(Resources.ControllerCommunicationConfiguration_MultiTenantConfigurationInvalid);
        }
        else
        {
          result = new SimpleOperationResult();
        }
      }
      else
      {
        result = new SimpleOperationResult();
      }
      return result;
    }

    private string GetProtocol()
    {
      return SslIsEnabled ? HttpsPrefix : HttpPrefix;
    }
  }
}

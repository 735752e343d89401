/*
 * Builds five ready-made backend discovery configurations, one each for .NET HTTP, WCF, web
 * service, ADO.NET and messaging exit points, from fixed lists of identity option names. The
 * static constructor turns each name list into BackendIdentityOption objects that all get the
 * single USE_COMPLETE_STRING array. It wraps them in a BackendDiscoveryConfig with a display label
 * and an exit-point name from EnumHelper, and allocates an all-null string array matching each
 * list's length. Static field initializers run before the constructor body, so the name lists are
 * already filled when it reads them.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.controller
{
    internal class DefaultDotNetBackendDiscoveryConfigs
    {
        /// <summary>
        /// This is one pair whose value is bool.TrueString, the text "True". The same array
        /// reference is passed to every identity option in all five configs.
        /// </summary>
        public static readonly NameValuePair[] USE_COMPLETE_STRING = {new NameValuePair("use-entire-string", bool.TrueString)};
        
        /// <summary>
        /// These readonly fields have no initializer, so the static constructor is the only place
        /// they are set. The runtime runs it before any static member is first used, so readers
        /// never see them unset.
        /// </summary>
        public static readonly BackendDiscoveryConfig dotNetHttpConfig;
        public static readonly BackendDiscoveryConfig dotNetWCFConfig;
        public static readonly BackendDiscoveryConfig dotNetSOAPConfig;
        public static readonly BackendDiscoveryConfig dotNetADODOTNETConfig;
        public static readonly BackendDiscoveryConfig dotNetMessagingConfig;
        
        public static readonly string[] dotNetHttpIdOptions = {"Host", "Port", "URL", "Query String"};
        /// <summary>
        /// Each *Nullinputs array is created with its options list's length, and every element is
        /// left null.
        /// </summary>
        public static readonly string[] dotNetHttpNullinputs;
        
        public static readonly string[] dotNetWCFIdOptions = {"Remote Address", "OperationContract", "ServiceContract"
            , "URL", "Host", "Port", "Soap Action"};
        public static readonly string[] dotNetWCFNullinputs;
        
        public static readonly string[] dotNetSOAPIdOptions = {"Service", "URL", "Operation", "Soap Action"};
        public static readonly string[] dotNetSOAPNullinputs;
        
        public static readonly string[] dotNetADODOTNETIdOptions = {"Host", "Port", "Database", "Vendor", "ConnectionString"};
        public static readonly string[] dotNetADODOTNETNullinputs;
       
        public static readonly string[] dotNetMessagingIdOptions = {"Host", "Destination", "DestinationType", "Vendor"};
        public static readonly string[] dotNetMessagingNullinputs;

        /// <summary>
        /// The runtime runs this body once per application domain, before the first access to any
        /// static member, so reading any single field builds all five configs. If it throws, the
        /// type becomes unusable for the rest of the domain.
        /// </summary>
        static DefaultDotNetBackendDiscoveryConfigs()
        {
            // The loop makes one option per name, in list order, with a null third argument. HTTP
            // thus gets four options: Host, Port, URL and Query String.
            BackendIdentityOption[] httpIds = new BackendIdentityOption[dotNetHttpIdOptions.Length];
            for (int i = 0; i < dotNetHttpIdOptions.Length; i++)
            {
                httpIds[i] = new BackendIdentityOption(dotNetHttpIdOptions[i], USE_COMPLETE_STRING, null);
            }
            dotNetHttpConfig = new BackendDiscoveryConfig(
                "Default .NET HTTP configuration"
                , EnumHelper.getNameForEnumConstant(1, TransactionExitPointType.HTTP)
                , httpIds
                , true
                , true
                , true);
            // WCF gets seven options in list order, from Remote Address through Soap Action.
            BackendIdentityOption[] wcfIds = new BackendIdentityOption[dotNetWCFIdOptions.Length];
            for(int i = 0; i < dotNetWCFIdOptions.Length; i++) {
                wcfIds[i] = new BackendIdentityOption(dotNetWCFIdOptions[i], USE_COMPLETE_STRING, null);
            }
            dotNetWCFConfig = new BackendDiscoveryConfig("Default .NET WCF configuration"
                , EnumHelper.getNameForEnumConstant(30, TransactionExitPointType.WCF)
                , wcfIds, true, true, true);
            // The HTTP and WCF null arrays are made only after both configs exist. Their lengths
            // follow the option lists, giving 4 and 7 nulls.
            dotNetHttpNullinputs = new string[dotNetHttpIdOptions.Length];
            dotNetWCFNullinputs = new string[dotNetWCFIdOptions.Length];           
            BackendIdentityOption[] soapIds = new BackendIdentityOption[dotNetSOAPIdOptions.Length];
            for (int i = 0; i < dotNetSOAPIdOptions.Length; i++)
            {
                soapIds[i] = new BackendIdentityOption(dotNetSOAPIdOptions[i], USE_COMPLETE_STRING, null);
            }
            dotNetSOAPConfig = new BackendDiscoveryConfig("Default .NET WebService configuration"
                , EnumHelper.getNameForEnumConstant(6, TransactionExitPointType.WEB_SERVICE)
                , soapIds, true, true, true);
            dotNetSOAPNullinputs = new string[dotNetSOAPIdOptions.Length];

            // ADO.NET gets five options: Host, Port, Database, Vendor and ConnectionString.
            BackendIdentityOption[] adodotnetIds = new BackendIdentityOption[dotNetADODOTNETIdOptions.Length];
            for (int i = 0; i < dotNetADODOTNETIdOptions.Length; i++)
            {
                adodotnetIds[i] = new BackendIdentityOption(dotNetADODOTNETIdOptions[i], USE_COMPLETE_STRING, null);
            }
            dotNetADODOTNETConfig = new BackendDiscoveryConfig("Default ADO.NET configuration"
                , EnumHelper.getNameForEnumConstant(26, TransactionExitPointType.ADODOTNET)
                , adodotnetIds, true, true, true);
            dotNetADODOTNETNullinputs = new string[dotNetADODOTNETIdOptions.Length];

            BackendIdentityOption[] messagingIds = new BackendIdentityOption[dotNetMessagingIdOptions.Length];
            for (int i = 0; i < dotNetMessagingIdOptions.Length; i++)
            {
                messagingIds[i] = new BackendIdentityOption(dotNetMessagingIdOptions[i], USE_COMPLETE_STRING, null);
            }
            // The messaging config is labelled and typed as JMS. Its four options are Host,
            // Destination, DestinationType and Vendor, so its null array holds four entries.
            dotNetMessagingConfig = new BackendDiscoveryConfig("Default .NET JMS configuration"
                , EnumHelper.getNameForEnumConstant(19, TransactionExitPointType.JMS)
                , messagingIds, true, true, true);
            dotNetMessagingNullinputs = new string[dotNetMessagingIdOptions.Length];
        }
    }
}

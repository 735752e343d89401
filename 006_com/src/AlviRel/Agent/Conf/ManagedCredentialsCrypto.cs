/*
 * Keeps controller and proxy credentials out of the agent configuration object when the controller
 * section is marked secure, and moves them to and from storage through ManagedCredentialsCryptoApi
 * under five fixed key names. LoadSecuredCredentials first clears the account and
 * proxy-authentication values read from the config file. It then fills them from a dictionary that
 * is read from storage once, on first use, and kept for the rest of the process. SaveCredentials
 * writes values back under the same keys the dictionary reads.
 */
using System.Collections.Generic;
using AlviRel.Agent.Conf.Types;
using AlviRel.Common.Utilities;
using AlviRel.Log;

namespace AlviRel.Agent.Conf
{
    public static class ManagedCredentialsCrypto
    {
        /// <summary>
        /// Cache filled by CredentialsDict on its first read and reused afterwards; GetValue is its
        /// only reader.
        /// </summary>
        private static Dictionary<string, string> _credentialsDict;

        /// <summary>
        /// Blanks the controller account and, when a proxy authentication section exists, its user
        /// name, password and domain, so no value from the config file survives; the proxy section
        /// itself is left in place. Controller is dereferenced without a check, so callers must
        /// ensure it is not null.
        /// </summary>
        public static void NullifyConfigFileSensitiveCredentials(AlviRelAgentType config)
        {
            config.Controller.Account = null;
            if (config.Controller.Proxy != null && config.Controller.Proxy.Authentication != null)
            {
                config.Controller.Proxy.Authentication.User_Name = null;
                config.Controller.Proxy.Authentication.Password = null;
                config.Controller.Proxy.Authentication.Domain = null;
            }
        }

        private static Dictionary<string, string> CredentialsDict
        {
            get
            {
                // Filled once and then reused, so values written later through SaveCredentials are
                // not seen here within the same process once the cache exists.
                if (_credentialsDict == null)
                {
                    _credentialsDict = new Dictionary<string, string>();
                    AddCredentialsToDictionary(_credentialsDict);
                }
                return _credentialsDict;
            }
        }

        /// <summary>
        /// Adds one entry per key with whatever ReadCredential returns, null included; the five
        /// keys are distinct, so Add never meets a duplicate.
        /// </summary>
        private static void AddCredentialsToDictionary(Dictionary<string, string> dictionary)
        {
            Log.Info("Loading controller and proxy account credentials from Windows Credential Store.");
            dictionary.Add(
                "alvirel-controller-account-name", 
                ManagedCredentialsCryptoApi.ReadCredential("alvirel-controller-account-name"));
            dictionary.Add(
                "alvirel-controller-account-key", 
                ManagedCredentialsCryptoApi.ReadCredential("alvirel-controller-account-key"));
            dictionary.Add(
                "alvirel-proxy-username", 
                ManagedCredentialsCryptoApi.ReadCredential("alvirel-proxy-username"));
            dictionary.Add(
                "alvirel-proxy-password", 
                ManagedCredentialsCryptoApi.ReadCredential("alvirel-proxy-password"));
            dictionary.Add(
                "alvirel-proxy-domain", 
                ManagedCredentialsCryptoApi.ReadCredential("alvirel-proxy-domain"));
        }

        /// <summary>
        /// Returns null for a missing key; since all five keys are always added, a null here comes
        /// from the storage read itself.
        /// </summary>
        private static string GetValue(string key)
        {
            string retVal;
            CredentialsDict.TryGetValue(key, out retVal);
            return retVal;
        }

        public static void LoadSecuredCredentials(AlviRelAgentType config)
        {
            // Does nothing unless a controller section exists and Secure is both specified and
            // true; an unspecified Secure counts as false.
            if (config.Controller == null ||
                !config.Controller.SecureSpecified || !config.Controller.Secure)
            {
                return;
            }

            // Clearing first means values typed into the config file never mix with stored ones,
            // even when storage has nothing for a field.
            NullifyConfigFileSensitiveCredentials(config);
            var accountName = GetValue("alvirel-controller-account-name");
            var accountKey = GetValue("alvirel-controller-account-key");

            // An account object is built when at least one of name or key is non-empty; with both
            // empty, Account stays null after the clear above. Example: a stored name "acct" and
            // no key gives an account with Name "acct" and Password set to whatever was read for
            // the key.
            if (!string.IsNullOrEmpty(accountName) || !string.IsNullOrEmpty(accountKey))
            {
                config.Controller.Account = new ControllerTypeAccount
                {
                    Name = accountName,
                    Password = accountKey
                };
            }

            // Stored proxy values are written only into an existing authentication section; none
            // is created, so with no such section in the config they are ignored.
            if (config.Controller.Proxy != null && config.Controller.Proxy.Authentication != null)
            {
                config.Controller.Proxy.Authentication.User_Name = GetValue("alvirel-proxy-username");
                config.Controller.Proxy.Authentication.Password = GetValue("alvirel-proxy-password");
                config.Controller.Proxy.Authentication.Domain = GetValue("alvirel-proxy-domain");
            }
        }

        public static void SaveCredentials(
            string controllerAccountName, 
            string controllerAccountPassword, 
            string proxyUserName, 
            string proxyPassword, 
            string proxyDomain)
        {
            // Each value is written only when non-empty, so null or empty arguments leave the
            // earlier stored value for that key untouched; nothing is deleted here.
            if (!string.IsNullOrEmpty(controllerAccountName))
            {
                ManagedCredentialsCryptoApi.WriteCredential("alvirel-controller-account-name", controllerAccountName);
            }

            if (!string.IsNullOrEmpty(controllerAccountPassword))
            {
                ManagedCredentialsCryptoApi.WriteCredential("alvirel-controller-account-key", controllerAccountPassword);
            }

            if (!string.IsNullOrEmpty(proxyUserName))
            {
                ManagedCredentialsCryptoApi.WriteCredential("alvirel-proxy-username", proxyUserName);
            }

            if (!string.IsNullOrEmpty(proxyPassword))
            {
                ManagedCredentialsCryptoApi.WriteCredential("alvirel-proxy-password", proxyPassword);
            }

            if (!string.IsNullOrEmpty(proxyDomain))
            {
                ManagedCredentialsCryptoApi.WriteCredential("alvirel-proxy-domain", proxyDomain);
            }
        }

        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Agent.Conf.ManagedCredentialsCrypto");
    }
}

/*
 * Bridges the agent configuration to a native credentials module through P/Invoke, so controller
 * and proxy secrets can come from that module instead of the configuration file. Reads go through
 * a lazily filled static dictionary: the first access loads the module, reads the five named
 * credentials and releases the module again. LoadSecuredCredentials acts only when the controller
 * is marked secure. It first clears the account and proxy credentials taken from the file, then
 * fills them from the dictionary. SaveCredentials writes non-empty values back to the module,
 * encoding secrets as UTF-8 to match how ReadCredential decodes them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using NLog;
using System.Collections.Generic;
using AlviRel.Agent.Conf.Types;
using System.Linq;
using System.ComponentModel;

namespace AlviRel.Agent.Conf
{
    public static class ManagedCredentialsCrypto
    {

        // Credential Names
        public const String ControllerAccountNameKey = "alvirel-controller-account-name";
        public const String ControllerAccountPasswordKey = "alvirel-controller-account-key";
        public const String ProxyAccountNameKey = "alvirel-proxy-username";
        public const String ProxyAccountPasswordKey = "alvirel-proxy-password";
        public const String ProxyAccountDomainKey = "alvirel-proxy-domain";

        private static Logger _log = AgentInformation.GetClassLogger();

        /// <summary>
        /// This is filled once, on first access, and then reused. It is not thread-safe, and a
        /// failed or skipped load leaves it without credentials for the life of the process.
        /// </summary>
        private static Dictionary<String, String> _secured_credentials_store;

        /// <summary>
        /// Every native call binds to this module by name. Both callers of Load in this class pair
        /// it with Release in a finally block.
        /// </summary>
        [DllImport("AlviRel.CredentialsCrypto.dll")]
        private static extern bool AD_CredentialsCrypto_LoadCredentialsModule();

        [DllImport("AlviRel.CredentialsCrypto.dll")]
        private static extern void AD_CredentialsCrypto_ReleaseCredentialsModule();

        /// <summary>
        /// The name is passed as a UTF-16 buffer plus its length in chars. The secret comes back as
        /// a pointer and a byte count, which ReadCredential copies out before calling
        /// FreeCredentialHandle.
        /// </summary>
        [DllImport("AlviRel.CredentialsCrypto.dll")]
        private static extern bool AD_CredentialsCrypto_ReadCredential(IntPtr sz_credential_name, int credential_name_len, out IntPtr psz_secret, out IntPtr psz_secret_length);

        [DllImport("AlviRel.CredentialsCrypto.dll")]
        private static extern bool AD_CredentialsCrypto_WriteCredential(IntPtr sz_credential_name, int credential_name_len, byte[] sz_secret, int secret_name_len);

        [DllImport("AlviRel.CredentialsCrypto.dll")]
        private static extern void AD_CredentialsCrypto_FreeCredentialHandle();

        public static bool LoadCredentialsDll()
        {
            return AD_CredentialsCrypto_LoadCredentialsModule();
        }

        public static void ReleaseCredentialsDll()
        {
            AD_CredentialsCrypto_ReleaseCredentialsModule();
        }

        /// <summary>
        /// Clears only the fields, not the account or authentication objects, so those objects
        /// still exist afterwards with null values. It dereferences config.controller, which
        /// LoadSecuredCredentials checks for null first.
        /// </summary>
        private static void RedactCredentialsFromConfig(AlviRelAgentType config)
        {
            if (config.controller.account != null)
            {
                config.controller.account.name = null;
                config.controller.account.password = null;
            }
            if (config.controller.proxy != null && config.controller.proxy.authentication != null)
            {
                config.controller.proxy.authentication.user_name = null;
                config.controller.proxy.authentication.password = null;
                config.controller.proxy.authentication.domain = null;
            }
        }

        private static Dictionary<String, String> SecuredCredentials
        {
            get
            {
                // Filling happens only while the field is null, so every later access returns the
                // first snapshot, including after SaveCredentials has written new values.
                if (_secured_credentials_store == null)
                {
                    _secured_credentials_store = new Dictionary<string, string>();
                    ConstructSecuredCredentialsDictionary(_secured_credentials_store);
                }
                return _secured_credentials_store;
            }
        }

        // Loads all neccessary credentials owned by the global credentials dictionary in this module
        private static void ConstructSecuredCredentialsDictionary(Dictionary<String, String> credentials)
        {
            try
            {
                _log.Debug("Credentials shim unable to load correctly. Skipping load of credentials from Core");
                // If the module fails to load, every key is stored with a null value. The finally
                // block still calls release.
                if (!LoadCredentialsDll())
                {
                    // Storing all five keys, even with null values, lets later indexer lookups
                    // find each key and return null instead of throwing.
                    foreach (var key in new[] { ControllerAccountNameKey, ControllerAccountPasswordKey, ProxyAccountNameKey, ProxyAccountPasswordKey, ProxyAccountDomainKey })
                    {
                        credentials.Add(key, null);
                    }
                    return;
                }

                // Each read frees its own native handle. A read that throws leaves the remaining
                // keys unadded, and the finally still releases the module.
                credentials.Add(ControllerAccountNameKey, ReadCredential(ControllerAccountNameKey));
                credentials.Add(ControllerAccountPasswordKey, ReadCredential(ControllerAccountPasswordKey));
                credentials.Add(ProxyAccountNameKey, ReadCredential(ProxyAccountNameKey));
                credentials.Add(ProxyAccountPasswordKey, ReadCredential(ProxyAccountPasswordKey));
                credentials.Add(ProxyAccountDomainKey, ReadCredential(ProxyAccountDomainKey));
            }
            finally
            {
                ReleaseCredentialsDll();
            }
        }

        public static void LoadSecuredCredentials(AlviRelAgentType config)
        {
            // Secure mode needs secureSpecified and secure both true; otherwise the file
            // credentials are left untouched.
            if (config.controller == null || !config.controller.secureSpecified || !config.controller.secure)
            {
                return;
            }

            object controller_account_name = null;
            object controller_account_password = null;

            // Redaction runs before the lookups, so in secure mode credentials from the file are
            // dropped even when the store holds none for them.
            RedactCredentialsFromConfig(config);
            controller_account_name = SecuredCredentials[ControllerAccountNameKey];
            controller_account_password = SecuredCredentials[ControllerAccountPasswordKey];

            // Programmatic checks to ensure some credentials are required
            if (!String.IsNullOrEmpty(controller_account_name as String))
            {
                // A fresh account object replaces the existing one only when a non-empty name is
                // stored.
                config.controller.account = new ControllerTypeAccount();
                config.controller.account.name = controller_account_name as String;
            }

            if (!String.IsNullOrEmpty(controller_account_password as String))
            {
                // An empty or missing stored password leaves this field unchanged.
                config.controller.account.password = controller_account_password as String;
            }

            if (config.controller.proxy != null)
            {
                if (config.controller.proxy.authentication != null)
                {
                    // Proxy values are copied even when null, since redaction already cleared
                    // them. They are filled only if the file declared a proxy with an
                    // authentication section.
                    config.controller.proxy.authentication.user_name = SecuredCredentials[ProxyAccountNameKey];
                    config.controller.proxy.authentication.password = SecuredCredentials[ProxyAccountPasswordKey];
                    config.controller.proxy.authentication.domain = SecuredCredentials[ProxyAccountDomainKey];
                }
            }
        }

        public static string ReadCredential(String credentialName)
        {
            try
            {
                IntPtr psz_secret;
                IntPtr psz_secret_length;
                // credentialName.Length counts UTF-16 chars, matching the buffer made by
                // StringToHGlobalUni. A false return is not an error: it is logged and yields
                // null.
                if (!AD_CredentialsCrypto_ReadCredential(Marshal.StringToHGlobalUni(credentialName), credentialName.Length, out psz_secret, out psz_secret_length))
                {
                    _log.Info("No secret read for the credential {0}", credentialName);
                    return null;
                }

                // The returned length is a byte count. The bytes are copied out of native memory
                // before the finally block frees the handle, then decoded as UTF-8, the same
                // encoding WriteCredential uses.
                var actual_secret = new byte[(int)psz_secret_length];
                Marshal.Copy(psz_secret, actual_secret, 0, (int)psz_secret_length);

                _log.Info("Reading the credential {0}", credentialName);

                return Encoding.UTF8.GetString(actual_secret);
            }
            catch (Exception ex)
            {
                // Any failure, including a null name, surfaces as a generic Exception with the
                // cause as its inner exception.
                throw new Exception("Unable to research the core for the AlviRel Secured Credentials", ex);
            }
            finally
            {
                // Runs on success, on a false return and on exceptions alike.
                AD_CredentialsCrypto_FreeCredentialHandle();
            }
        }

        public static void SaveCredentials(String controllerAccountName, String controllerAccountPassword, String proxyUserName, String proxyPassword, String proxyDomain)
        {
            try
            {
                // Unlike the read path, a missing module is an error here, and the finally still
                // calls release.
                if (!LoadCredentialsDll())
                {
                    throw new Exception("No credential module found to write credentials to");
                }

                // Null or empty arguments are skipped, so an existing stored value for that key is
                // kept rather than erased. The cached dictionary is not updated by any of these
                // writes.
                if (!String.IsNullOrEmpty(controllerAccountName))
                {
                    WriteCredential(ControllerAccountNameKey, controllerAccountName);
                }

                if (!String.IsNullOrEmpty(controllerAccountPassword))
                {
                    WriteCredential(ControllerAccountPasswordKey, controllerAccountPassword);
                }

                if (!String.IsNullOrEmpty(proxyUserName))
                {
                    WriteCredential(ProxyAccountNameKey, proxyUserName);
                }

                if (!String.IsNullOrEmpty(proxyPassword))
                {
                    WriteCredential(ProxyAccountPasswordKey, proxyPassword);
                }

                if (!String.IsNullOrEmpty(proxyDomain))
                {
                    WriteCredential(ProxyAccountDomainKey, proxyDomain);
                }
            }
            finally
            {
                ReleaseCredentialsDll();
            }
        }

        /// <summary>
        /// Returns true or throws; it never returns false. A native failure becomes an exception
        /// carrying a Win32Exception, which the catch below wraps once more.
        /// </summary>
        public static bool WriteCredential(String credentialName, String secret)
        {
            try
            {
                byte[] unicode_bytes = Encoding.UTF8.GetBytes(secret);
                if (!AD_CredentialsCrypto_WriteCredential(Marshal.StringToHGlobalUni(credentialName), credentialName.Length, unicode_bytes, unicode_bytes.Length))
                {
                    throw new System.Exception("Unable to write the io credential", new Win32Exception(Marshal.GetLastWin32Error()));
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to search for AlviRel Secured Credentials", ex);
            }
        }
    }
}

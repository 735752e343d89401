using AlviRel.Infrastructure.Common.Logging;
using System;
using System.Security.Principal;
using Logger = AlviRel.Infrastructure.Common.Logging.Logger;

namespace AlviRel.Infrastructure.Windows.Authentication
{
    /// <summary>
    /// Captures credential information for the Windows account the AlviRel.Galvovo.Configuration application is running under.
    /// </summary>
    /// <remarks>
    /// During initial deployment of Galvovo, the automated deployment script should start AlviRel.Galvovo.Configuration
    /// as the user the AlviRel.Galvovo.AgentActivationService will be configured to run as.  This way we can determine
    /// the user we're running under instead of needing to prompt for credentials when the AlviRel.Galvovo.Configuration
    /// app is kicked off.
    /// </remarks>
    public static class SystemUserCredential
    {
        /// <summary>
        /// Created once, when the type is first used.
        /// </summary>
        private static readonly Logger logger = new Logger("AlviRel.Galvovo.Windows", "SystemUserCredential");

        /// <summary>
        /// Gets a System.Boolean value indicating whether the currently logged on user is an administrator.
        /// </summary>
        public static bool IsAdministrator
        {
            get
            {
                // Under UAC this is true only for an elevated process. A non-elevated
                // administrator gets false.
                var identity = WindowsIdentity.GetCurrent();
                return identity != null && new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>
        /// This method gets the security identifier for a user account type.
        /// </summary>
        /// <param name="wellKnownSidTypeForUserAccountType">The well known SID type for a user account type.</param>
        /// <returns>The Security Identifier (SID) for the specified user account type.</returns>
        public static SecurityIdentifier GetUserSecurityIdentifier(WellKnownSidType wellKnownSidTypeForUserAccountType)
        {
            // No domain SID is passed. This suits machine-wide SIDs such as LocalSystem,
            // LocalService and NetworkService. Domain-relative SID types need a domain SID and
            // throw.
            return new SecurityIdentifier(wellKnownSidTypeForUserAccountType, null);
        }

        /// <summary>
        /// This method gets the security identifier for the specified user account name.
        /// </summary>
        /// <param name="accountName">The name of the user account.</param>
        /// <returns>The Security Identifer (SID) for the specified user account name.</returns>
        public static SecurityIdentifier GetUserSecurityIdentifier(string accountName)
        {
            // Null and empty names are rejected before any lookup. A name that cannot be resolved
            // throws IdentityNotMappedException from Translate.
            if (string.IsNullOrEmpty(accountName))
            {
                throw new ArgumentException(Properties.Resources.SystemUserCredential_GetUserSecurityIdentifierAccountNameInvalid);
            }
            var account = new NTAccount(accountName);
            return (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
        }
    }
}

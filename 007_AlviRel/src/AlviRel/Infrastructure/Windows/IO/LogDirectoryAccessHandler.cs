using AlviRel.Agent.Galvovo.IIS;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Windows.Authentication;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Logger = AlviRel.Infrastructure.Common.Logging.Logger;

namespace AlviRel.Infrastructure.Windows.IO
{
    /// <summary>
    /// This class encapsulates the logic for handling log directory access.
    /// </summary>
    public class LogDirectoryAccessHandler
    {
        /// <summary>
        /// Only a starting capacity for the list. More accounts can still be added beyond twelve.
        /// </summary>
        private const int DefaultAccessGrantedAccountsCount = 12;
        private static Logger _logger;
        private readonly NameSearchableItemList<Account> accounts;


        /// <summary>
        /// Raised with the property name "Accounts" after the account list changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This property gets the accessible accounts by the log directory.
        /// </summary>
        public NameSearchableItemList<Account> Accounts
        {
            get { return accounts; }
        }

        /// <summary>
        /// Created on first use and then shared by every instance of this class.
        /// </summary>
        private static Logger Logger
        {
            get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.LogDirectory", "AccessHandler")); }
        }

        /// <summary>
        /// Constructor for the LogDirectoryAccessHandler class which initialize all its properties.
        /// </summary>
        public LogDirectoryAccessHandler()
        {
            accounts = new NameSearchableItemList<Account>(DefaultAccessGrantedAccountsCount);
        }

        /// <summary>
        /// This method adds a collection of user accounts to the access list.
        /// </summary>
        /// <param name="accounts">The collection of accounts to be added.</param>
        public ExtendedOperationResult AddAccountsToPermitAccess(IEnumerable<Account> accounts)
        {
            Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_AddingAccountsToPermitAccess");
            ExtendedOperationResult operationResult;
            // A null collection yields a failed result with one error message, and the list is
            // left unchanged.
            if (accounts == null)
            {
                operationResult = new ExtendedOperationResult(Properties.LoggingResources.LogDirectoryAccessHandler_AddAccountsAccountsNotFound);
            }
            else
            {
                operationResult = new ExtendedOperationResult();
                var atLeastOneAccountHasBeenAddedSuccessfully = false;
                foreach (var account in accounts)
                {
                    // The event is suppressed here so that listeners get a single "Accounts"
                    // notification for the whole batch. The result is typed as OperationResult, so
                    // the AddResult(OperationResult) overload is used. Any text it carries becomes
                    // one Error message, and a successful add carries no text.
                    OperationResult addAccountResult = AddAccount(account, true);
                    if (addAccountResult)
                    {
                        atLeastOneAccountHasBeenAddedSuccessfully = true;
                    }
                    operationResult.AddResult(addAccountResult);
                }
                // Nothing is raised when every add failed or when the collection was empty.
                if (atLeastOneAccountHasBeenAddedSuccessfully)
                {
                    OnPropertyChanged("Accounts");
                }
            }
            Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_AddedAccountsToPermitAccess");
            return operationResult;
        }

        /// <summary>
        /// This method removes an user account from the access list.
        /// </summary>
        /// <param name="account">The account to be removed.</param>
        public ExtendedOperationResult RemoveAccount(Account account)
        {
            // The account must not be null, because its members are read before any check.
            Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_RemoveAccount", account.DisplayName);
            var operationResult = new ExtendedOperationResult();

            // Remove the account from the collection.
            if (accounts.ContainsItemWithItemName(account.Name))
            {
                accounts.Remove(accounts.GetItemWithItemName(account.Name));
            }

            // The result is created successful and nothing above changes it, so the "Accounts"
            // notification is raised even when no entry matched.
            if (operationResult)
            {
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_RemoveAccount", account.DisplayName);
                OnPropertyChanged("Accounts");
            }
            else
            {
                Logger.LogWarning(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_RemoveAccountFailed", account.Name, operationResult.ToString());
            }
            return operationResult;
        }

        /// <summary>
        /// This method adds an user account for the log directory access.
        /// </summary>
        /// <param name="account">The account to be added.</param>
        /// <param name="supressOnPropertyChanged">True if the OnPropertyChanged event needs to be suppressed.</param>
        public ExtendedOperationResult AddAccount(Account account, bool supressOnPropertyChanged = false)
        {
            // The account must not be null. An account whose Name is already listed is replaced
            // rather than duplicated, which keeps names unique in the list.
            Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_AddingAccount", account.DisplayName);
            var operationResult = new ExtendedOperationResult();

            // Only the new-name path below is wrapped in try. An exception from Remove or Add on
            // this path reaches the caller instead of becoming a failed result.
            if (accounts.ContainsItemWithItemName(account.Name))
            {
                accounts.Remove(account);
                accounts.Add(account);
            }
            else
            {
                try
                {
                    accounts.Add(account);
                }
                catch (Exception exception)
                {
                    Logger.LogException(exception);
                    // A failed Add becomes a failed result that carries the exception message, so
                    // batch callers can go on with the remaining accounts.
                    operationResult = new ExtendedOperationResult(exception.Message);
                }
            }
            // The event is raised only on success, and only when the caller did not suppress it.
            if (operationResult)
            {
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_AddedAccount", account.DisplayName);
                if (!supressOnPropertyChanged)
                {
                    OnPropertyChanged("Accounts");
                }
            }
            else
            {
                Logger.LogWarning(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_AddAccountFailed", account.Name, operationResult.ToString());
            }
            return operationResult;
        }

        /// <summary>
        /// This method grants access to the log directory to all the user accounts in the account list collection.
        /// </summary>
        /// <param name="logfileDirectoryPath">The path to the log directory.</param>
        /// <returns>The OperationResult object with status and error set</returns>
        public ExtendedOperationResult GrantAccessToAccounts(string logfileDirectoryPath)
        {
            // The folder must already exist, so CreateLogFileFolder is meant to run first.
            // Otherwise reading its ACL throws, and every account gets a failed result.
            Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_GrantingAccessToAccounts", logfileDirectoryPath);
            var operationResult = new ExtendedOperationResult();

            // Each account is granted on its own, so one failure does not stop the rest. The
            // overall result fails if any grant failed. An empty list gives success with no
            // messages.
            foreach (var account in accounts)
            {
                // This is the ExtendedOperationResult overload, so each grant's messages are
                // copied with their original types.
                operationResult.AddResult(GrantAccessPermission(account, logfileDirectoryPath));
            }

            Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_GrantedAccessToAccounts", logfileDirectoryPath);
            return operationResult;
        }

        /// <summary>
        /// This method creates a new log file path.
        /// </summary>
        /// <param name="logfileDirectoryPath">The path to the log directory.</param>
        public void CreateLogFileFolder(string logfileDirectoryPath)
        {
            // CreateDirectory also creates missing parent folders and does nothing if the folder
            // exists. The existence checks only decide whether the steps are logged. Failures such
            // as access denied or a bad path are not caught here.
            if (!Directory.Exists(logfileDirectoryPath))
            {
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_CreatingLogDirectory", logfileDirectoryPath);
                Directory.CreateDirectory(logfileDirectoryPath);
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_CreatedLogDirectory", logfileDirectoryPath);
            }
            // The Profiler subfolder is ensured on every call, even when the parent folder already
            // existed.
            if (!Directory.Exists(Path.Combine(logfileDirectoryPath, "Profiler")))
            {
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_CreatingProfilerLogDirectory", logfileDirectoryPath);
                Directory.CreateDirectory(Path.Combine(logfileDirectoryPath, "Profiler"));
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_CreatedProfilerLogDirectory", logfileDirectoryPath);
            }
        }

        /// <summary>
        /// This method gets the standard system accounts present in the next with their appropriate permissions.
        /// </summary>
        /// <returns>A List with all the standard system accounts and their appropriate permission.</returns>
        public static List<Account> GetStandardSystemAccounts()
        {
            // .Net Windows Operating System Wellknown SIDs: http://msdn.microsoft.com/en-us/library/system.security.principal.wellknownsidtype(v=vs.110).aspx
            var standardSystemAccounts = new List<Account>();

            // NT - Authority\LOCAL SERVICE
            var localServiceSecurityIdentifier = SystemUserCredential.GetUserSecurityIdentifier(WellKnownSidType.LocalServiceSid);
            // The three accounts are added in the order LOCAL SERVICE, SYSTEM, NETWORK SERVICE, so
            // the list holds at most three entries. Each Account translates its SID to an account
            // name and throws if the SID cannot be mapped.
            if (localServiceSecurityIdentifier != null)
            {
                standardSystemAccounts.Add(new Account(localServiceSecurityIdentifier));
            }

            // NT - Authority\SYSTEM
            var systemSecurityIdentifier = SystemUserCredential.GetUserSecurityIdentifier(WellKnownSidType.LocalSystemSid);
            if (systemSecurityIdentifier != null)
            {
                standardSystemAccounts.Add(new Account(systemSecurityIdentifier));
            }

            // NT - Authority\NETWORK SERVICE
            var networkServiceSecurityIdentifier = SystemUserCredential.GetUserSecurityIdentifier(WellKnownSidType.NetworkServiceSid);
            if (networkServiceSecurityIdentifier != null)
            {
                standardSystemAccounts.Add(new Account(networkServiceSecurityIdentifier));
            }
            return standardSystemAccounts;
        }

        /// <summary>
        /// This method gets the IIS application pool identity account.
        /// </summary>
        /// <returns>The Account object for the IIS application identity pool account.</returns>
        public static Account GetIisAppPoolIdentityAccount()
        {
            // The group name must resolve to a Windows account. The Account constructor translates
            // it to a SID and throws if it cannot.
            return new Account(IISManager.Instance.AppPoolIdentityGroup, Properties.Resources.AgentConfigurationViewModel_AddApplicationPoolIdentityAccountsApplicationPoolIdentityName);
        }

        /// <summary>
        /// This method gets the IIS application pool accounts.
        /// </summary>
        /// <returns>The list of Account objects for all the application pool accounts.</returns>
        public static List<Account> GetIisAppPoolAccounts()
        {
            var appPoolAccounts = new List<Account>();
            // Each pool account name serves as both name and display name. One name that cannot be
            // resolved throws out of this method, and no list is returned.
            foreach (var appPoolAccount in IISManager.Instance.AppPoolAccounts)
            {
                appPoolAccounts.Add(new Account(appPoolAccount, appPoolAccount));
            }
            return appPoolAccounts;
        }

        /// <summary>
        /// This method raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property which changed.</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "We don't need an event for this.")]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate being invoked.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static ExtendedOperationResult GrantAccessPermission(Account account, string logfileDirectoryPath)
        {
            ExtendedOperationResult operationResult;
            try
            {
                // This reads the ACL, adds a rule and writes it back. Rules already on the folder
                // are kept. AddAccessRule merges a rule for the same SID, type and flags, so
                // granting again does not add a second entry.
                var logFileDirectory = new DirectoryInfo(logfileDirectoryPath);
                var directorySecurity = logFileDirectory.GetAccessControl();
                // InheritOnly keeps Modify off the folder itself, and ObjectInherit passes it to
                // files. Files under the folder, including those under Profiler, therefore inherit
                // Modify for this SID.
                directorySecurity.AddAccessRule(new FileSystemAccessRule(account.SecurityIdentifier, FileSystemRights.Modify, InheritanceFlags.ObjectInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
                logFileDirectory.SetAccessControl(directorySecurity);
                operationResult = new ExtendedOperationResult();
                operationResult.AddInformation(Properties.Resources.LogDirectoryAccessHandler_GrantingAccessPermissionSucceeded);
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "LogDirectoryAccessHandler_GrantingAccessPermissionSucceeded", account.Name, logfileDirectoryPath);
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                // Every exception, such as a missing folder or no right to change the ACL, becomes
                // a failed result that names the folder and the account.
                operationResult = new ExtendedOperationResult(string.Format(Properties.LoggingResources.LogDirectoryAccessHandler_GrantingAccessPermissionFailed, logfileDirectoryPath, account.Name, exception.Message));
            }
            return operationResult;
        }
    }
}

using AlviRel.Infrastructure.Common.Collections;
using System;
using System.Security.Principal;
using System.Xml.Serialization;
using Logger = AlviRel.Infrastructure.Common.Logging.Logger;

namespace AlviRel.Infrastructure.Windows.Authentication
{
    /// <summary>
    /// This class is the object representation of a Windows account.
    /// </summary>
    public class Account : Item
    {
        /// <summary>
        /// The SID is excluded from serialization, and the property is also marked XmlIgnore. An
        /// instance built by deserialization therefore has a null SecurityIdentifier.
        /// </summary>
        [NonSerialized]
        private SecurityIdentifier securityIdentifier;
        private static Logger _logger;

        /// <summary>
        /// This property specifies the display name.
        /// </summary>
        [XmlIgnore]
        public string DisplayName { get; protected set; }

        /// <summary>
        /// This property specifies the security identifier.
        /// </summary>
        [XmlIgnore]
        public SecurityIdentifier SecurityIdentifier
        {
            get { return securityIdentifier; }
            private set { securityIdentifier = value; }
        }

        private static Logger Logger
        {
            get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.Windows", "Account")); }
        }

        /// <summary>
        /// Constructor for Account class which initializes its properties.
        /// </summary>
        /// <param name="name">The name of the account.</param>
        /// <param name="displayName">The display name of the account.</param>
        public Account(string name, string displayName) : base(name)
        {
            this.DisplayName = displayName;
            if (string.IsNullOrEmpty(displayName))
            {
                throw new ArgumentException(Properties.Resources.Account_AccountDisplayNameNotFound);
            }
            SecurityIdentifier = SystemUserCredential.GetUserSecurityIdentifier(name);
            Name = SecurityIdentifier.Translate(typeof(NTAccount)).ToString();
        }

        /// <summary>
        /// Constructor for Account class which initializes its properties.
        /// </summary>
        /// <param name="name">The name of the account.</param>
        public Account(string name) : this(name, name) { }

        /// <summary>
        /// Constructor for Account class which initializes its properties.
        /// </summary>
        /// <param name="securityIdentifier">The security identifier.</param>
        public Account(SecurityIdentifier securityIdentifier) : base(securityIdentifier.Translate(typeof(NTAccount)).ToString())
        {
            try
            {
                // DisplayName is the last backslash-separated part. For example, "NT
                // AUTHORITY\NETWORK SERVICE" gives "NETWORK SERVICE". A name without a backslash
                // is used whole.
                var nameParts = this.Name.Split('\\', '\\');
                this.DisplayName = nameParts[nameParts.Length - 1];
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
                this.DisplayName = Name;
            }
            // A name that ends in a backslash leaves an empty DisplayName and is rejected here.
            if (string.IsNullOrEmpty(DisplayName))
            {
                throw new ArgumentException(Properties.Resources.Account_AccountDisplayNameNotFound);
            }
            // The SID is stored only after the display name has passed validation.
            this.SecurityIdentifier = securityIdentifier;
        }

        /// <summary>
        /// Empty Constructor for Account class which initializes its properties.
        /// </summary>
        private Account()
        {
        }
    }
}

/*
 * Holds a user account's profile: display name, a plain and a hashed password field, roles,
 * account role ids, email, security provider name and type, mobile device UUIDs and one further
 * string id. Accessors store and return values without checks, and arrays are kept by reference.
 * ToString builds a summary that leaves out both password fields, the device UUIDs and that extra
 * id.
 */
using System.Text;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.controller.api.dto
{
    using System;

    internal class User : AScopedConfigObject
    {
        private const long serialVersionUID = 1L;

        private string displayName;
        private string password;
        /// <summary>
        /// Independent of password; neither setter derives or clears the other field.
        /// </summary>
        private string hashedPassword;
        private Role[] roles;
        private Int64[] accountRoleIds;
        private string email;
        private string providerUniqueName;
        /// <summary>
        /// Nullable; when it is null, ToString appends nothing after the label.
        /// </summary>
        private SecurityProviderType? securityProviderType;
        private string[] mobileDeviceUuids;
        private string oktaId;

        public virtual string getOktaId()
        {
            return oktaId;
        }

        public virtual void setOktaId(string oktaId)
        {
            this.oktaId = oktaId;
        }

        public virtual string getDisplayName()
        {
            return displayName;
        }

        public virtual void setDisplayName(string displayName)
        {
            this.displayName = displayName;
        }

        public virtual string getPassword()
        {
            return password;
        }

        public virtual void setPassword(string password)
        {
            this.password = password;
        }

        public virtual void setHashedPassword(string hashedPassword)
        {
            this.hashedPassword = hashedPassword;
        }

        public virtual string getHashedPassword()
        {
            return hashedPassword;
        }

        public virtual string getEmail()
        {
            return email;
        }

        public virtual void setEmail(string email)
        {
            this.email = email;
        }

        public virtual string getProviderUniqueName()
        {
            return providerUniqueName;
        }

        public virtual void setProviderUniqueName(string providerUniqueName)
        {
            this.providerUniqueName = providerUniqueName;
        }
        public virtual void setSecurityProviderType(SecurityProviderType? securityProviderType)
        {
            this.securityProviderType = securityProviderType;
        }

        public virtual SecurityProviderType? getSecurityProviderType()
        {
            return this.securityProviderType;
        }

        public virtual Role[] getRoles()
        {
            return roles;
        }

        public virtual void setRoles(Role[] roles)
        {
            this.roles = roles;
        }
        
        public virtual Int64[] getAccountRoleIds()
        {
            return accountRoleIds;
        }
        
        public virtual void setAccountRoleIds(Int64[] accountRoleIds)
        {
            this.accountRoleIds = accountRoleIds;
        }

        public virtual string[] getMobileDeviceUuids()
        {
            return mobileDeviceUuids;
        }

        public virtual void setMobileDeviceUuids(string[] mobileDeviceUuids)
        {
            this.mobileDeviceUuids = mobileDeviceUuids;
        }

        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("User");
            s.Append("{displayName='").Append(displayName).Append('\'');
            // A null roles array prints the word null; otherwise the helper formats the array.
            s.Append(", roles=").Append(roles == null ? "null" : ArrayUtils.arrayFriendlyToString(roles));
            // Writes "null" for a null id array and nothing otherwise; the loop below then appends
            // the ids separated by commas with no brackets, so ids 3 and 5 give "accountRoleIds=3,
            // 5", and an empty array leaves nothing after the equals sign.
            s.Append(", accountRoleIds=").Append(accountRoleIds == null ? "null" : "");
            // The null test sits in the loop condition, so a null array skips the loop instead of
            // reading Length.
            for (int i = 0; (accountRoleIds != null && i < accountRoleIds.Length); i++)
            {
	            s.Append(i == 0 ? "" : ", ").Append(accountRoleIds[i]);
            }
            // String fields are wrapped in single quotes; a null one shows as two quotes with
            // nothing between them.
            s.Append(", email='").Append(email).Append('\'');
            s.Append(", providerUniqueName='").Append(providerUniqueName).Append('\'');
            s.Append(", securityProviderType=").Append(securityProviderType);
            s.Append('}');
            return s.ToString();
        }
    }
}

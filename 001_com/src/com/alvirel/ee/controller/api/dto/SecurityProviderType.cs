/*
 * Declares three internal security provider kinds: INTERNAL, LDAP and SAML.
 */
namespace com.alvirel.ee.controller.api.dto
{
    internal enum SecurityProviderType
    {
        INTERNAL, LDAP, SAML
    }

}

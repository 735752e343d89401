/*
 * Three security provider kinds, with INTERNAL (0) being what an unset field holds.
 */
namespace com.alvirel.ee.controller.api.dto
{
    internal enum SecurityProviderType
    {
        INTERNAL,
        LDAP,
        SAML,
    }
}

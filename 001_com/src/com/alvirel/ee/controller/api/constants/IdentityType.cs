/*
 * Declares three public identity kinds: USER, API_KEY and API_CLIENT.
 */
namespace com.alvirel.ee.controller.api.constants
{
    public enum IdentityType
    {
        USER, API_KEY, API_CLIENT
    }

}

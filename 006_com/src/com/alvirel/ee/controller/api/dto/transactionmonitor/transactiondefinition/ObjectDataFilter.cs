/*
 * Declares a filter type that adds nothing to BackendIdentityOption beyond a public parameterless
 * constructor.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
    public class ObjectDataFilter : BackendIdentityOption
    {
        public ObjectDataFilter()
        {
        }
    }
}

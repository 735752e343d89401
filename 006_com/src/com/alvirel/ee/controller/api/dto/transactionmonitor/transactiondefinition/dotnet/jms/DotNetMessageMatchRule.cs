/*
 * MessageMatchRule subtype that adds only its own serialVersionUID; its constructor just calls the
 * base no-argument constructor.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.jms
{
    internal class DotNetMessageMatchRule : MessageMatchRule
    {

        private const long serialVersionUID = -7673834427931132715L;

        public DotNetMessageMatchRule()
            : base()
        {
        }

    }
}

/*
 * Registers two classes for instrumentation. The first class gets two matches that have no match
 * type, and the second gets one regex match. All three matches reuse one MethodTransformation
 * created with 0, so a single transformation instance backs every matched method. The class,
 * method and transformation names come from lookup calls at run time.
 */
using System.Web;
using AlviRel.Agent.Conf;
using AlviRel.Utils.Wrappers;
using con = com.alvirel.ee.controller.api.dto.transactionmonitor;
using System.Xml.Serialization;
using AlviRel.Utils;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using AlviRel.Coordinator.MachineSnapshot;
using CoordinatorService;
using AlviRel.Shared.Communication.protobuf;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class WCFDSExitCallInstrumentor : AInstrumentor
    {
        public WCFDSExitCallInstrumentor()
        {
            this.m_instrumentation = this.CreateXmlInstrumentation(false);
            // Stored as an object and recovered with as casts, so every match below receives this
            // same instance.
            object transformmethod = new AlviRel.Agent.Conf.MethodTransformation(com.alvirel.ee.controller.api.dto.ErrorConfiguration.j(3, 847561434, typeof(MachineSnapshotPolicyEventType), '\u0019'), 0);

            // The first class gets two matches built with the constructor that omits
            // MethodMatchType.
            this.m_instrumentation.AddClassToInstrument(
                com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity.CustomActivityNamingRule.u(9L, 2, 1655670022, 4L),
                new MethodMatch(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737617266, 3, 0), transformmethod as MethodTransformation),
                new MethodMatch(com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(13L, 1, 543355867), transformmethod as MethodTransformation)
            );

            // The second class matches its method by regex but still applies the shared
            // transformation.
            this.m_instrumentation.AddClassToInstrument(
                com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289248768, 'Ê', 2),
                new MethodMatch(AzureQueueEntryInstrumentor.o(4, 1185803310, 11, typeof(tt)), MethodMatchType.Regex, transformmethod as MethodTransformation)
            );
        }
    }
}

/*
 * Registers two class-and-method pairs on the instrumentation object created in the constructor.
 * Each AddClassAndMethodToInstrument call takes three strings resolved at run time and the integer
 * 0. The file also nests two small holder types, one for a Thread reference and one for a string
 * value.
 */
using System.Threading;
using System.Runtime.InteropServices;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;
using CoordinatorService;

namespace AlviRel.Coordinator.Instrumentors
{
    internal sealed class TibcoRVInstrumentor : AInstrumentor
    {
        public TibcoRVInstrumentor()
        {
            this.m_instrumentation = this.CreateXmlInstrumentation(false);

            // Takes the class, the method and the transformation name as separate strings, with
            // the same trailing 0 as the second registration.
            this.m_instrumentation.AddClassAndMethodToInstrument(
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(4L, 2, 543358162),
                com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289248911, 'N', 3),
                com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(3L, 0, 543358131),
                0
            );

            this.m_instrumentation.AddClassAndMethodToInstrument(
                CoordinatorService.uf.d(6, 1880735485, null),
                AlviRel.Utils.Wrappers.br.s(3, 19, 12, 1011693150),
                CoordinatorService.uf.d(3, 1880735244, null),
                0
            );
        }

        /// <summary>
        /// A reference type with a single Thread field, which stays null until a caller assigns
        /// Worker.
        /// </summary>
        internal sealed class ThreadHolder
        {
            internal Thread Worker;

            internal ThreadHolder()
            {
            }
        }

        /// <summary>
        /// Auto layout lets the runtime order the fields, and with a single string field the struct
        /// just wraps one value.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        internal struct NameHolder
        {
            internal string Value;
        }
    }
}

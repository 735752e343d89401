/*
 * Pairs two interceptions on System.Net's ContextAwareResult. Its constructor, which takes three
 * booleans, two objects and an AsyncCallback, reports as capture, and Complete(IntPtr) reports as
 * complete.
 */
namespace AlviRel.Agent.Instrumentors
{
    sealed class UnsafeThreadCorrelationInstrumentor : Instrumentors.AInstrumentor, INetFxInstrumentor
    {
        public const string CarCaptureInterceptorName = "ContextAwareResult Capture";
        public const string CarCompleteInterceptorName = "ContextAwareResult Complete";

        /// <summary>
        /// Both transformations are built in field initializers, which run before the constructor,
        /// so they exist when the matches below are created.
        /// </summary>
        readonly Conf.MethodTransformation captureTransformation = new Conf.MethodTransformation(CarCaptureInterceptorName);
        readonly Conf.MethodTransformation completeTransformation = new Conf.MethodTransformation(CarCompleteInterceptorName);

        public UnsafeThreadCorrelationInstrumentor()
        {
            Instrumentation = this.CreateDefaultInstrumentationInstance();
            Instrumentation.AddClassToInstrument(Conf.WellKnownTypes.SystemNetContextAwareResult,

                new Conf.MethodMatch(WellKnownMethodSignatures.CtorBoolBoolBoolObjectObjectAsyncCallback, captureTransformation),
                new Conf.MethodMatch(WellKnownMethodSignatures.CompleteIntPtr, completeTransformation)
                );
        }
    }
}

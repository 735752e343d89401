#pragma warning disable 109
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    using com.alvirel.ee.controller.api.dto;

    /// <summary>
    /// This class is used to hold approximate memory needed by ApplicationDiagnosticData (ADD).
    /// This is used only for Error ADD's.
    /// </summary>
    public class ErrorADDToRegister
    {
        internal ApplicationDiagnosticData applicationDiagnosticData;

        /// <summary>
        /// This is an approximate figure supplied by the caller and only stored here. Nothing in
        /// this class checks or recomputes it.
        /// </summary>
        internal int approxMemoryRequiredByADD;

        /// <summary>
        /// The constructor is internal, so only code in this assembly creates instances.
        /// </summary>
        internal ErrorADDToRegister(ApplicationDiagnosticData add, int memoryNeeded)
        {
            this.applicationDiagnosticData = add;
            this.approxMemoryRequiredByADD = memoryNeeded;
        }
    }
}
#pragma warning restore 109

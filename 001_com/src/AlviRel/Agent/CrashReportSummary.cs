/*
 * Plain settable holder for a crash's exception id, name and reason.
 */
namespace AlviRel.Agent
{
    public class CrashReportSummary
    {
        public string ExceptionId { get; set; }
        public string ExceptionName { get; set; }
        public string ExceptionReason { get; set; }
    }
}

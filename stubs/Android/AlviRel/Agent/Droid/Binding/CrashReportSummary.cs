// Stand-in for CrashReportSummary of the AlviRel Android agent's Java binding: one crash the agent reports.
namespace AlviRel.Agent.Droid.Binding;

public class CrashReportSummary : Java.Lang.Object
{
    public string? CrashId { get; set; }

    public string? ExceptionClass { get; set; }

    public string? ExceptionMessage { get; set; }
}

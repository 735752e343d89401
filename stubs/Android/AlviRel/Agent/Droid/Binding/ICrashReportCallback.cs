// Stand-in for ICrashReportCallback of the AlviRel Android agent's Java binding.
using System.Collections.Generic;

namespace AlviRel.Agent.Droid.Binding;

public interface ICrashReportCallback
{
    void OnCrashesReported(ICollection<CrashReportSummary> crashReports);
}

/*
 * Mirrors System.Threading.Tasks.Task, exposing completion and a Status typed as Enum instead of
 * TaskStatus.
 */
using System;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Reflectors
{
    [RuntimeTarget("System.Threading.Tasks.Task")]
    public interface ITask
    {
        bool IsCompleted { get; }
        Enum Status { get; }
    }
}

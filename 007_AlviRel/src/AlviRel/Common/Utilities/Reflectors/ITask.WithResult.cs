/*
 * Extends the ITask mirror with Result, targeting System.Threading.Tasks.Task`1.
 */
namespace AlviRel.Common.Utilities.Reflectors
{
    [AlviRel.Common.Utilities.TypeUtils.RuntimeTarget("System.Threading.Tasks.Task`1")]
    public interface ITask<TResult> : ITask
    {
        TResult Result { get; }
    }
}

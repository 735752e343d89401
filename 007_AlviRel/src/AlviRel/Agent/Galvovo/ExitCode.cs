/*
 * Process result codes, zero meaning success and one meaning error.
 */
namespace AlviRel.Agent.Galvovo
{
    public enum ExitCode
    {
        Success = 0,
        Error = 1
    }
}

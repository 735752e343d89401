
/*
 * Two profiler scopes, one Global and one WindowsService.
 */
namespace AlviRel.Agent.Galvovo.Registry
{
    public enum ProfilerScope
    {
        Global,
        WindowsService
    }
}

/*
 * Internal contract with a single parameterless Cleanup operation.
 */
namespace AlviRel.Agent.Interceptors
{
    internal interface ICachedInterceptor
    {
        void Cleanup();
    }
}

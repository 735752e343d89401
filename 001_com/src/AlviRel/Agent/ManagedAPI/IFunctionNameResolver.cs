/*
 * Fills a MethodNames result for the first actualCountOfFunctionIDs entries of functionIDs.
 */
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.ManagedAPI
{
    internal interface IFunctionNameResolver
    {
        void GetFunctionNames(long[] functionIDs, int actualCountOfFunctionIDs, ManagedAgentApi.MethodNames functionNames);
    }
}

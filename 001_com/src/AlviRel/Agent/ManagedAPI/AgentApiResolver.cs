/*
 * Resolves profiler function IDs to names through the native getFunctionNamesStub. It allots 500
 * characters per ID and retries once with the size the stub reports back when the buffer is too
 * small. On success it splits the joined text into pairs and adds one MethodName per pair. Any
 * status other than Ok adds nothing and throws nothing.
 */
using System;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.ManagedAPI
{
    internal class UnmanagedFunctionNameResolver : IFunctionNameResolver
    {

        public void GetFunctionNames(Int64[] functionIDs, int actualCountOfFunctionIDs, ManagedAgentApi.MethodNames functionNames)
        {

            // More than 300 IDs throws, so the first buffer is never more than 300 × 500 = 150,000
            // characters.
            if (actualCountOfFunctionIDs > 300)
            {
                throw new TooManyFunctionsException();
            }
            // For example, 10 IDs give a 5000-character buffer.
            var pStringBuffer = new Char[actualCountOfFunctionIDs * 500];
            var dwStringBufferSize = pStringBuffer.Length;
            var status =
                ManagedAgentApi.Instance.getFunctionNamesStub(functionIDs, (UInt32) actualCountOfFunctionIDs, pStringBuffer,
                    ref dwStringBufferSize);
            if (status == ManagedAgentApiStatus.BufferTooSmall)
            {
                // The retry uses the size the stub wrote back through the ref argument. Only one
                // retry is made, and if that also fails, nothing is added.
                pStringBuffer = new Char[dwStringBufferSize];
                status =
                    ManagedAgentApi.Instance.getFunctionNamesStub(functionIDs, (UInt32) actualCountOfFunctionIDs, pStringBuffer,
                        ref dwStringBufferSize);
            }


            if (status == ManagedAgentApiStatus.Ok)
            {
                // After Ok, dwStringBufferSize is taken as the number of characters written, so
                // unused buffer space is not read.
                var joinedNames = new String(pStringBuffer, 0, dwStringBufferSize);
                // Empty pieces are removed before the pairs are counted.
                var split = joinedNames.Split(ManagedAgentApi.FunctionNamesDelimiter, StringSplitOptions.RemoveEmptyEntries);
                if (split.Length%2 != 0)
                {
                    // Names must come in pairs. An odd count throws, and names added earlier in
                    // the same call are not affected.
                    throw new InvalidResultException("Expecting even number of strings");
                }
                // For example, the pieces "A","B","C","D" give two MethodName entries, (A,B) and
                // (C,D).
                for (var si = 0; si < split.Length; si += 2)
                {
                    functionNames.Add(new ManagedAgentApi.MethodName(split[si],
                        split[si + 1]));
                }
            }
        }

        /// <summary>
        /// Always reports the lookup as a heavy operation.
        /// </summary>
        public bool HeavyOperation => true;
    }


    internal class TooManyFunctionsException : Exception
    {
    }
}

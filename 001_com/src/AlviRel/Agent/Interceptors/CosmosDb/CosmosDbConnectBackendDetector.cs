/*
 * Supplies the Uri for the connect path by taking the intercepted call's first argument, or null
 * when that argument is not a Uri.
 */
using System;
using AlviRel.Common.Detection;

namespace AlviRel.Agent.Interceptors.CosmosDb
{
    public class CosmosDbConnectBackendDetector : AComosDbBackendDetector
    {
        public override Uri ExtractUri(IMethodContext methodContext)
        {
            return methodContext.GetParameterValue(0) as Uri;
        }
    }
}

/*
 * Both decompress overloads ignore their arguments and return a new, empty
 * UnresolvedBackendCallInfo array, so callers get zero entries and never null.
 */
using System.IO.Compression;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.rest.controller.request
{
    using UnresolvedBackendCallInfo = com.alvirel.ee.controller.api.dto.UnresolvedBackendCallInfo;

    internal class ExitCallInfoHelper
    {
        public static UnresolvedBackendCallInfo[] decompress(ExitCallInfo exitCallInfo)
        {
            return new UnresolvedBackendCallInfo[0];
        }

        public static UnresolvedBackendCallInfo[] decompress(int originalLength, int compressedLength, byte[] compressedResolutionInfo)
        {
            return new UnresolvedBackendCallInfo[0];
        }
    }
}

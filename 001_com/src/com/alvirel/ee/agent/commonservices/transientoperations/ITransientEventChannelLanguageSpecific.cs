/*
 * T is constrained to ITransientOperationInfo, so a list of any such subtype is accepted.
 */
using com.alvirel.ee.events;
using System.Collections.Generic;
namespace com.alvirel.ee.agent.commonservices.transientoperations
{
    public interface ITransientEventChannelLanguageSpecific
    {
        void handleOperations<T>(IList<T> operations) where T : ITransientOperationInfo;
    }
}

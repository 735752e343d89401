/*
 * Answers whether a remote account GUID is among the federated friend accounts, using a set that
 * the setter replaces whole.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.federation
{
    public class FederationFriendsAccountVsAppsMappingContainer
    {
        /// <summary>
        /// Volatile, so a newly set collection is visible to other threads; starts empty, so every
        /// lookup is false until a set is supplied.
        /// </summary>
        private volatile ADHashSet<string> federatedFriendAccountGuidsSet = new ADHashSet<string>();

        public virtual void setFederatedFriendAccountGuidsSet(ADHashSet<string> federatedFriendAccountGuidsSet)
        {
            this.federatedFriendAccountGuidsSet = federatedFriendAccountGuidsSet;
        }

        public virtual bool isFederationFriend(string remoteAccountGuid)
        {
            return federatedFriendAccountGuidsSet.contains(remoteAccountGuid);
        }
    }
}

/*
 * Exit component with FEDERATED scope that always reports itself as foreign. It keeps an account
 * id, an app id and an application entity id, and the string form of the entity id becomes the
 * base component id. Equality and the hash extend the base ones with all three fields.
 */
using com.alvirel.ee.agent.util.javalang;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ExitFederatedAppComponent : AExitComponent
    {
        private const string DELIMETER = ":";

        private readonly string federatedAccountId;

        private readonly string federatedAppId;

        private readonly long? federatedApplicationEntityId;

        public ExitFederatedAppComponent(long? federatedApplicationEntityId, string federatedAccountId, string federatedAppId, ADLong backendId)
            : base(backendId, ExitComponentScope.FEDERATED)
        {
            this.federatedAccountId = federatedAccountId;
            this.federatedAppId = federatedAppId;
            this.federatedApplicationEntityId = federatedApplicationEntityId;
            // A null entity id has no value, so ToString on the nullable gives an empty string as
            // the component id.
            setComponentId(federatedApplicationEntityId.ToString());
        }

        public override bool isComponentIsAForeignAppId()
        {
            return true;
        }

        public virtual string getFederatedAccountId()
        {
            return federatedAccountId;
        }

        public virtual string getFederatedAppId()
        {
            return federatedAppId;
        }

        public virtual long? getFederatedApplicationEntityId()
        {
            return federatedApplicationEntityId;
        }

        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }

            if (!(o is ExitFederatedAppComponent))
            {
                return false;
            }

            if (!base.Equals(o))
            {
                return false;
            }

            ExitFederatedAppComponent exitFederatedAppComponent = (ExitFederatedAppComponent)o;
            // Account and app ids are compared through their own Equals, so both are expected to
            // be non-null on this side.
            if (!federatedAccountId.Equals(exitFederatedAppComponent.federatedAccountId))
            {
                return false;
            }

            if (!federatedAppId.Equals(exitFederatedAppComponent.federatedAppId))
            {
                return false;
            }

            // Nullable equality treats two missing entity ids as equal.
            return federatedApplicationEntityId.Equals(exitFederatedAppComponent.federatedApplicationEntityId);
        }

        public override int GetHashCode()
        {
            // Adds the three fields to the base hash in the same order as Equals, each step as 31
            // times the hash plus the field's hash; a missing entity id adds 0.
            int hash = base.GetHashCode();
            hash = 31 * hash + federatedAccountId.GetHashCode();
            hash = 31 * hash + federatedAppId.GetHashCode();
            hash = 31 * hash + federatedApplicationEntityId.GetHashCode();
            return hash;
        }
    }
}

/*
 * Exit component that belongs to this application: the base is built with LOCAL scope, and it
 * never counts as a foreign app id. Equality and hashing extend the base checks with componentId.
 */
using com.alvirel.ee.agent.util.javalang;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class ExitComponent : AExitComponent
    {
        private ADLong componentId;

        private ExitComponent()
        {
        }

        public ExitComponent(ADLong backendId)
            : base(backendId, ExitComponentScope.LOCAL)
        {
        }

        public ExitComponent(ADLong componentId, ADLong backendId)
            : this(backendId)
        {
            // The component id reaches the base setter as its string form.
            setComponentId(componentId.ToString());
        }

        public override bool isComponentIsAForeignAppId()
        {
            return false;
        }

        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }

            if (!(o is ExitComponent))
            {
                return false;
            }

            if (!base.Equals(o))
            {
                return false;
            }

            ExitComponent exitComponent = (ExitComponent)o;
            if ((componentId != null) ? (!componentId.Equals(exitComponent.componentId)) : (exitComponent.componentId != null))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Multiplies the base hash by 31 and adds the component id's hash, or 0 when that id is
        /// null.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = base.GetHashCode();
            hash = 31 * hash + ((componentId != null) ? componentId.GetHashCode() : 0);
            return hash;
        }
    }
}

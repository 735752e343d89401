/*
 * Holds a class name, a node id and an instrumented flag as one transient operation result, with
 * plain accessors and a readable ToString.
 */
using AlviRel.Utils.Wrappers;

namespace com.alvirel.ee.controller.api.dto.transientoperations
{
    internal class ClassBrowseInfo : ITransientOperationResult, RalbevelSerializable
    {
        private const long serialVersionUID = 1L;

        private string name;
        private long nodeId;
        private bool instrumented;

        public ClassBrowseInfo()
        {
        }

        /// <summary>
        /// Arguments come in the order name, instrumented, nodeId, unlike the field order.
        /// </summary>
        public ClassBrowseInfo(string name, bool instrumented, long nodeId)
        {
            this.name = name;
            this.nodeId = nodeId;
            this.instrumented = instrumented;
        }

        public virtual bool isInstrumented()
        {
            return instrumented;
        }

        public virtual void setInstrumented(bool instrumented)
        {
            this.instrumented = instrumented;
        }

        public virtual long getNodeId()
        {
            return this.nodeId;
        }

        public virtual void setNodeId(long nodeId)
        {
            this.nodeId = nodeId;
        }

        public virtual string getName()
        {
            return this.name;
        }

        public virtual void setName(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            // For name Foo, node 4 and instrumented true this gives "ClassBrowseInfo{name='Foo',
            // nodeId=4, instrumented=True}", since C# prints bools capitalized.
            return "ClassBrowseInfo{name='" + name + "', nodeId=" + nodeId + ", instrumented=" + instrumented + "}";
        }
    }
}

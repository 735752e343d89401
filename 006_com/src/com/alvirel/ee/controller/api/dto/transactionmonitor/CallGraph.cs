using System;
using System.Collections.Generic;

using com.alvirel.ee.util.collections;
using AlviRel.Utils.Wrappers; //J2CS_HELPER

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// represents the tree structure which stores method stack for the transactions. It
    /// provides details on how many calls happen in various java methods on the transaction
    /// it also provides details related to exit calls happened while executing different
    /// java methods in a tree structure.
    /// exiting client code may refer this as SnapshotData class
    /// new client should use this
    /// </summary>
    
    public class CallGraph : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        /// <summary>
        /// Pairs a decoded element with the child count read after it, until its children are
        /// consumed from the stream.
        /// </summary>
        public class CallElementTreeDeserializationHelper
        {
            public readonly CallElement callElement;
            public readonly int numChildren;

            public CallElementTreeDeserializationHelper(CallElement callElement, int numChildren)
            {
                this.callElement = callElement;
                this.numChildren = numChildren;
            }
        }

        private const long serialVersionUID = 1L;

        public const string BT_OR_SEP_ACTIVE = "BT-OR-SEP-ACTIVE";
        public const string TIMESTAMP = "SAMPLE_TIMESTAMP";
        public const string RESPONSE_TIME = "RESPONSE_TIME";
        public const string URL = "URL";
        public const string DELIMITER = ":";
        // Name value pair constants
        // Below constants are for snapshot data, reserved and can not be use in application for NameValuePairs
        // Types of exit points for exit calls.
        public const string EXIT_POINT_TYPE = "exitPointType";
        public const string DEFAULT_CALL_GRAPH_NAME = "defaultClass:method";
        public const string GUID = "GUID";

        // the root call element
        private CallElement? root;

        private bool customSerialized;

        private bool dataTruncated;

        private string? dataTruncationMessage;

        private string? excludedPackages;

        [NonSerialized]
        private ILinkedList<CallElement>? callElementQueue; // only needed during serialization

        private int totalElementCount;

        private NameValuePair[]? nameValuePair;

        private HotspotCallGraph? hotspotCallGraph;

        private bool cpuTimeEnabled;
        private bool extendedCpuTimeEnabled;

        /// <summary>resolved trace elements after symbols resolution</summary>
        private List<string>? stacktraceElements;

        public CallGraph()
        {
        }

        public virtual void setRoot(CallElement root)
        {
            this.root = root;
        }   

        public virtual CallElement? getRoot()
        {
            return this.root;
        }

        public virtual void setDataTruncated(bool dataTruncated)
        {
            this.dataTruncated = dataTruncated;
        }

        public virtual bool isDataTruncated()
        {
            return dataTruncated;
        }

        public virtual void setDataTruncationMessage(string dataTruncationMessage)
        {
            this.dataTruncationMessage = dataTruncationMessage;
        }

        public virtual string? getDataTruncationMessage()
        {
            return dataTruncationMessage;
        }

        public virtual string? getExcludedPackages()
        {
            return this.excludedPackages;
        }

        public virtual void setExcludedPackages(string? excludedPackages)
        {
            this.excludedPackages = excludedPackages;
        }

        public virtual void setTotalElementCount(int totalElementCount)
        {
            this.totalElementCount = totalElementCount;
        }

        public virtual int getTotalElementCount()
        {
            return totalElementCount;
        }

        /// <returns>the nameValuePair< </returns>
        public virtual NameValuePair[]? getNameValuePair()
        {
            return nameValuePair;
        }

        /// <param name="nameValuePair">the nameValuePair to set</param>
        public virtual void setNameValuePair(NameValuePair[]? nameValuePair)
        {
            this.nameValuePair = nameValuePair;
        }

        public virtual bool isCustomSerialized()
        {
            return this.customSerialized;
        }

        public virtual void setCustomSerialized(bool customSerialized)
        {
            this.customSerialized = customSerialized;
        }

        public virtual ILinkedList<CallElement>? getCallElementQueue()
        {
            return callElementQueue;
        }

        public virtual void setCallElementQueue(ILinkedList<CallElement>? callElementQueue)
        {
            this.callElementQueue = callElementQueue;
        }

        public virtual List<string>? getStacktraceElements()
        {
            return stacktraceElements;
        }

        public virtual void setStacktraceElements(List<string>? stacktraceElements)
        {
            this.stacktraceElements = stacktraceElements;
        }

        public override string ToString()
        {
            return base.ToString() + " : root call element :" + (root == null ? null : root.ToString());
        }
        
        /// <summary>
        /// Writes the default fields with root temporarily nulled, then a presence flag, then the
        /// tree in pre-order as (element, child count) pairs. Every written element is released to
        /// CallElementCache, so the tree can't be used after serialization and root stays null.
        /// </summary>
        private void writeObject(AlviRel.Utils.Wrappers.ObjectOutputStream @out)
        {
            // readObject relies on this flag to know that a tree follows the default fields.
            this.customSerialized = root != null;
            CallElement? temp = root;
            root = null;
            @out.defaultWriteObject();
            if (callElementQueue == null)
            {
                if (temp != null)
                {
                    @out.writeBoolean(true);
                    ILinkedList<CallElement> queue = new LinkedListImpl<CallElement>();
                    queue.addFirst(temp);
                    while (!queue.isEmpty())
                    {
                        // Children are pushed at the head and popped from the tail in order. For a
                        // root with children A and B, whose own children are A1 and B1, the output
                        // order is root, A, B, A1, B1, which is the order readObject consumes.
                        CallElement theCallElement = queue.removeLast();
                        CallElement[] children = theCallElement.getChildren();
                        // Children are cleared before writing so the default serialization of the
                        // element doesn't embed the subtree a second time.
                        theCallElement.setChildren(null); // clearing the children to avoid information overload and confusion.
                        // adding the stack in reverse so that we can read it back properly during the deserialization.
                        int len = children.Length == 0 ? -1 : children.Length; // -1 means either there are no children or this is a terminal call element.  For future
                        for (int i = 0; i < len; i++)
                        {
                            queue.addFirst(children[i]);
                        }
                        @out.writeObject(theCallElement);
                        // optimization, we will need to have an extra reverse processing on the deserialization side, we could just put this directly on the stack.
                        @out.writeInt(len);
                        CallElementCache.release(theCallElement);
                    }
                }
                else
                {
                    @out.writeBoolean(false);
                }
            }
            else if (temp != null)
            {
                @out.writeBoolean(true);
                flattenCallElementsFromQueue(@out, callElementQueue);
            }
            else
            {
                @out.writeBoolean(false);
            }
        }

        /// <summary>
        /// Writes elements in queue order with their precomputed numOfChildren, releasing each one
        /// to the cache. The queue must already be in the same breadth-first order readObject
        /// expects.
        /// </summary>
        public static void flattenCallElementsFromQueue(AlviRel.Utils.Wrappers.ObjectOutputStream @out, ILinkedList<CallElement> callElementQueue)
        {
            while (!callElementQueue.isEmpty())
            {
                CallElement theCallElement = callElementQueue.remove();
                int numOfChildren = theCallElement.getNumOfChildren();
                theCallElement.setChildren(null); // clearing the children to avoid information overload and confusion.

                @out.writeObject(theCallElement);
                // optimization, we will need to have an extra reverse processing on the deserialization side, we could just put this directly on the stack.
                @out.writeInt(numOfChildren);
                
                CallElementCache.release(theCallElement);
            }
        }
        
        private void readObject(AlviRel.Utils.Wrappers.ObjectInputStream @in)
        {
            @in.defaultReadObject();
            // A hotspot graph takes precedence: the streamed tree is read only when no hotspot
            // graph was deserialized.
            if (customSerialized && hotspotCallGraph == null)
            {
                if (@in.readBoolean())
                {
                    ILinkedList<CallElementTreeDeserializationHelper> queue = new LinkedListImpl<CallElementTreeDeserializationHelper>();
                    CallElement rootElement = (CallElement)@in.readObject();
                    // The root's child count follows it directly, matching the writer's pair
                    // layout.
                    queue.addFirst(new CallElementTreeDeserializationHelper(rootElement, @in.readInt()));
                    root = rootElement;
                    while (!queue.isEmpty())
                    {
                        // This uses the same head-push, tail-pop discipline as the writer, so
                        // children are read in the order they were written.
                        CallElementTreeDeserializationHelper helper = queue.removeLast();
                        CallElement theCallElement = helper.callElement;
                        int numChildren = helper.numChildren;
                        // A count of -1 marks a leaf. A zero count still builds an empty array.
                        if (numChildren >= 0)
                        {
                            // Create and populate children array 
                            CallElement[] children = new CallElement[numChildren];
                            for (int noChildCount = 0; noChildCount < numChildren; noChildCount++)
                            {
                                CallElement newCallElement = (CallElement)@in.readObject();
                                children[noChildCount] = newCallElement;
                                queue.addFirst(new CallElementTreeDeserializationHelper(newCallElement, @in.readInt()));
                            }
                            theCallElement.setChildren(children);
                        }
                        else
                        {
                            theCallElement.setChildren(null);
                        }
                    }
                }
                else
                {
                    root = null;
                }
            }
            else
            {
                if (hotspotCallGraph != null)
                {
                    // The tree is rebuilt from the hotspot graph, which is then dropped, so the
                    // object holds only root.
                    root = hotspotCallGraph.createCallElementTree(0);
                    hotspotCallGraph = null;
                }
            }
        }

        /// <returns>the hotspotCallGraph</returns>
        public virtual HotspotCallGraph? getHotspotCallGraph()
        {
            return hotspotCallGraph;
        }

        /// <param name="hotspotCallGraph">the hotspotCallGraph to set</param>
        public virtual void setHotspotCallGraph(HotspotCallGraph hotspotCallGraph)
        {
            this.hotspotCallGraph = hotspotCallGraph;
        }
        
        /// <param name="cpuTimeEnabled">flag for cpu time measurement.</param>
        public virtual void setCpuTimeEnabled(bool cpuTimeEnabled)
        {
            this.cpuTimeEnabled = cpuTimeEnabled;
        }

        /// <returns>the cpuTimeEnabled</returns>
        public virtual bool isCpuTimeEnabled()
        {
            return cpuTimeEnabled;
        }
        
        /// <param name="extendedCpuTimeEnabled">flag for extended cpu time measurement.</param>
        public virtual void setExtendedCpuTimeEnabled(bool extendedCpuTimeEnabled)
        {
            this.extendedCpuTimeEnabled = extendedCpuTimeEnabled;
        }

        /// <returns>the extendedCpuTimeEnabled</returns>
        public virtual bool isExtendedCpuTimeEnabled()
        {
            return extendedCpuTimeEnabled;
        }

        /// <summary>
        /// Copies only the name-value pairs, which are shared, the root subtree and the stack trace
        /// list. Flags, counts and the hotspot graph keep their defaults.
        /// </summary>
        public virtual CallGraph deepCopyCallElement()
        {
            CallGraph copy = new CallGraph();

            copy.setNameValuePair(nameValuePair);

            if (root != null)
            {
                copy.setRoot(root.deepCopy());
            }

            if (stacktraceElements != null)
            {
                copy.setStacktraceElements(new List<string>(stacktraceElements));
            }
            return copy;
        } 
        
        /// <summary>
        /// Follows only the first child at each level, so the result is the leftmost path, one
        /// "class:method:line" string per element. Root is then dropped, so this can run only once
        /// with meaningful results.
        /// </summary>
        public virtual void populateStackTraceFromCallElement()
        {
            var ret = new List<string>();
            CallElement? head = getRoot();
            while (head != null)
            {
                ret.Add(head.getClassName() + ":" + head.getMethodName() + ":" + head.getLineNumber());
                var children = head.getChildren();
                // getChildren never returns null. The emptiness test is what ends the walk.
                if (children != null && children.Length > 0)
                {
                    head = children[0];
                }
                else
                {
                    head = null;
                }
            }

            stacktraceElements = ret;
            //now we don't need the call graph (save memory)
            this.root = null;            
        }        
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.collections;
using AlviRel.Common;
using AlviRel.Log;
using AlviRel.Utils.Wrappers; //J2CS_HELPER

namespace com.alvirel.ee.controller.api.dto.transactionmonitor
{
    /// <summary>
    /// represents a java method on the call stack for the transaction. The method in this
    /// case could refer to app method, services or http requests in that order of
    /// preference.  Along with details related to this java method it also provides one
    /// or more of children method call, async exit call or async complete call or any
    /// combination of these three
    /// existing client code may refer this as snapshot element
    /// new client shoudl move to this name
    /// </summary>
    
    public class CallElement : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        /// <summary>
        /// Node of the call tree. While the tree is being built, children and exit calls live in
        /// the NonSerialized list fields. flatten moves them into the serialized arrays, and once
        /// those arrays are non-null, addChild and addExitCall ignore new items.
        /// </summary>
        private const long serialVersionUID = 1L;

        /// <returns>the type< </returns>
        private com.alvirel.ee.controller.api.constants.CallType? type;

        // for tier call
        private string? name;

        private string[]? names;

        /// <returns>the class name< </returns>
        private string? className;

        /// <returns>the method name< </returns>
        private string? methodName;

        /// <returns>the line number< </returns>
        private int lineNumber;

        /// <returns>the loop< </returns>
        private bool loop;

        /// <returns>the loop latch count< </returns>
        private int loopCount;

        /// <returns>the time spend in milli second< </returns>
        private int timeSpentInMilliSec;

        /// <returns>the properties< </returns>
        private NameValuePair[]? properties;

        /// <returns>the calls< </returns>
        private CallElement[]? children;

        private SnapshotExitCall[]? exitCalls;

        private long blockTime;

        private long waitTime;

        private long[]? serviceEndPointIds;
        
        private long resourceWaitTime;
        
        /// <returns>the lockArray< </returns>
        private ContentionInfo[]? lockArray;

        private ResourceDelay[]? resourceDelays;

        [NonSerialized]
        private IList<ResourceDelay>? listOfResourceDelays;
        
        private long cpuTime;

        private static readonly SnapshotExitCall[] EMPTY_SEC_ARRAY = new SnapshotExitCall[0];

        private static readonly CallElement[] EMPTY_CE_ARRAY = new CallElement[0];

        private static readonly long[] EMPTY_LONG_ARRAY = new long[0];

        // enable access through method names for ease of comprehension
        // not serialized intentionally, should be scoped to this class

        [NonSerialized]
        private List<ContentionInfo>? lockList;
        /// <summary>
        /// Holds the single child while only one has been added, so the common one-child case never
        /// allocates a list. childrenList takes over on the second child.
        /// </summary>
        [NonSerialized]
        private CallElement? firstChild;
        [NonSerialized]
        private IList<CallElement>? childrenList;
        [NonSerialized]
        private IList<SnapshotExitCall>? exitCallList;
        [NonSerialized]
        private long startTimeInMilliSecs;
        [NonSerialized]
        private bool closed;
        [NonSerialized]
        private CallElement? parent;
        [NonSerialized]
        private ResolvedCall? resolvedCall;
        /// <summary>
        /// Holds the child count used by the queue-based writer in CallGraph. -1 means the count is
        /// taken from the children array instead.
        /// </summary>
        [NonSerialized]
        private int numOfChildren = -1;     // -1 means that we do not care because children is not null.

        [NonSerialized]
        private IList<long?>? serviceEndPointIdsList;

        public virtual void addBlockingInfo(ContentionInfo contentionInfo)
        {
            getLockList().Add(contentionInfo);
        }

        public CallElement()
        {
        }

        public virtual com.alvirel.ee.controller.api.constants.CallType? getType()
        {
            return type;
        }
        
        public virtual void setType(com.alvirel.ee.controller.api.constants.CallType? type)
        {
            this.type = type;
        }

        public virtual void setNames(string[] names)
        {
            this.names = names;
        }

        /// <summary>
        /// Copies names and type from the resolved call before keeping the reference. The resolved
        /// call must be non-null.
        /// </summary>
        public virtual void setResolvedCall(ResolvedCall resolvedCall)
        {
            this.setNames(resolvedCall.getCallNames());
            this.setType(resolvedCall.getCallType());
            this.resolvedCall = resolvedCall;
        }

        public virtual ResolvedCall? getResolvedCall()
        {
            return this.resolvedCall;
        }

        /// <returns>the names< </returns>
        public virtual string[]? getNames()
        {
            return names;
        }

        /// <returns>the name< </returns>
        public virtual string getName()
        {
            // The name field is never assigned in this class, so in practice this concatenates
            // names without a separator, for example names of "a" and "b" give "ab". It throws
            // when names is null.
            if (name != null)
            {
                return name;
            }
            var all = new System.Text.StringBuilder();
            for (int i = 0; i < names.Length; i++)
            {
                all.Append(names[i]);
            }

            return all.ToString();
        }

        /// <param name="name">the name to set</param>
        public virtual void setName(string name)
        {
            // Replaces any earlier names with a one-element array; the name field itself stays
            // untouched.
            this.names = new string[] { name };
        }
        
        /// <returns>the class name< </returns>
        public virtual string getClassName()
        {
            return className;
        }

        /// <param name="className">the class name to set</param>
        public virtual void setClassName(string className)
        {
            this.className = className;
        }

        /// <returns>the method name< </returns>
        public virtual string getMethodName()
        {
            return methodName;
        }

        /// <param name="methodName">the method name to set</param>
        public virtual void setMethodName(string methodName)
        {
            this.methodName = methodName;
        }

        public virtual int getTimeSpentInMilliSec()
        {
            return timeSpentInMilliSec;
        }

        public virtual void setTimeSpentInMilliSec(int timeSpentInMilliSec)
        {
            this.timeSpentInMilliSec = timeSpentInMilliSec;
        }

        public virtual long getStartTimeInMilliSecs()
        {
            return startTimeInMilliSecs;
        }

        public virtual void setStartTimeInMilliSecs(long startTimeInMilliSecs)
        {
            this.startTimeInMilliSecs = startTimeInMilliSecs;
        }
        
        /// <summary>
        /// Turns the accumulated lock and resource-delay lists into their serialized arrays. An
        /// empty lock list still produces an empty array, but an empty delay list leaves
        /// resourceDelays unchanged.
        /// </summary>
        public virtual void setClosed()
        {
            if (this.lockList != null)
            {
                this.lockArray = lockList.ToArray();
            }
            
            if ((this.listOfResourceDelays != null) && this.listOfResourceDelays.Count > 0)
            {
                this.resourceDelays = CollectionHelper.collectionToArray<ResourceDelay>(listOfResourceDelays, new ResourceDelay[this.listOfResourceDelays.Count]);
            }
            
            closed = true;
        }

        public virtual bool isClosed()
        {
            return closed;
        }
        public virtual bool hasContentionInfo()
        {
            return lockList != null && lockList.Count > 0;
        }

        public virtual void setExitCalls(SnapshotExitCall[]? exitCalls)
        {
            this.exitCalls = exitCalls;
        }

        /// <returns>the exit calls< </returns>
        public virtual SnapshotExitCall[]? getExitCalls()
        {
            return exitCalls;
        }

        public override string ToString()
        {
            return className + ":" + methodName;
        }

        public virtual void setLineNumber(int lineNumber)
        {
            this.lineNumber = lineNumber;
        }

        public virtual int getLineNumber()
        {
            return this.lineNumber;
        }

        public virtual void setLoop(bool loop)
        {
            this.loop = loop;
        }

        public virtual bool isLoop()
        {
            return loop;
        }

        public virtual void setLoopCount(int loopCount)
        {
            this.loopCount = loopCount;
        }

        public virtual int getLoopCount()
        {
            return loopCount;
        }

        public virtual NameValuePair[]? getProperties()
        {
            return properties;
        }

        public virtual void setProperties(NameValuePair?[]? properties)
        {
            this.properties = properties;
        }

        public virtual CallElement? getParent()
        {
            return parent;
        }

        /// <summary>
        /// Never returns null: an unflattened or childless element reports the shared empty array.
        /// Code that mutates the result would alter that shared array.
        /// </summary>
        public virtual CallElement[] getChildren()
        {
            if (children == null)
            {
                return EMPTY_CE_ARRAY;
            }
            return children;
        }

        /// <summary>
        /// Re-parents every non-null entry to this element. Null slots are kept and skipped.
        /// </summary>
        public virtual void setChildren(CallElement?[]? children)
        {
            this.children = children;
            if (children != null)
            {
                for (int i = 0; i < children.Length; i++)
                {
                    if (children[i] != null)
                    {
                        children[i]!.parent = this;
                    }
                }
            }
        }

        /// <summary>
        /// This method can be called by clients to flatten the CallElements. Typically the
        /// CallElements that the Agents create are in lists. This method should be
        /// called before the agent sends the transaction snapshot to the controller.
        /// </summary>
        public virtual void flatten()
        {
            // Each list is nulled after conversion, so a second call finds no list and overwrites
            // the arrays with the empty constants.
            if (exitCallList != null)
            {
                exitCalls = CollectionHelper.collectionToArray<SnapshotExitCall>(exitCallList, new SnapshotExitCall[exitCallList.Count]);
                exitCallList = null;
            }
            else
            {
                exitCalls = EMPTY_SEC_ARRAY;  // fastest to return constant and avoid useless garbage.
            }

            //if children is null and childrenList is null, then children can still be null/empty.
            if (firstChild != null)
            {
                children = new CallElement[]{ firstChild };
                firstChild = null;
            }
            else if (childrenList != null)
            {
                children = CollectionHelper.collectionToArray<CallElement>(childrenList, new CallElement[childrenList.Count]);
                childrenList = null;
            }
            else
            {
                children = EMPTY_CE_ARRAY;  // fastest to return constant and avoid useless garbage.
            }
            
            // Returns early after converting a non-empty list. Otherwise the shared empty constant
            // is used, so the result is never null.
            if (serviceEndPointIdsList != null && serviceEndPointIdsList.Count > 0)
            {
                this.serviceEndPointIds = CollectionHelper.collectionToLongArray(serviceEndPointIdsList);
                return;
            }
            this.serviceEndPointIds = EMPTY_LONG_ARRAY;    // fastest to return constant and avoid useless garbage.
        }

        /// <summary>to set the async exit calls under one call element</summary>
        /// <param name="exitCall">the async exit calls</param>
        public virtual void addExitCall(SnapshotExitCall exitCall)
        {
            // A non-null array means flatten already ran, and later exit calls are silently
            // dropped.
            if (exitCalls != null)
            {
                return; // already flattened.
            }
            
            if (exitCallList == null)
            {
                exitCallList = new List<SnapshotExitCall>(2);
            }
            exitCall.setCallElement(this);
            exitCallList.Add(exitCall);
        }

        /// <summary>
        /// Assumes exitCallToRemove occurs exactly once. If it is missing, copying the last element
        /// overruns the shorter array. If it occurs twice, the final slot stays null.
        /// </summary>
        public virtual void removeExitCall(SnapshotExitCall exitCallToRemove, ILogger logger)
        {      
            if (exitCalls != null)
            {
                SnapshotExitCall[] newExitCalls = new SnapshotExitCall[exitCalls.Length - 1];
                int i = 0;
                int j = 0;

                while (i < exitCalls.Length)
                {
                    if (exitCalls[i] != exitCallToRemove)
                    {
                        newExitCalls[j++] = exitCalls[i++];
                        continue;
                    }

                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"Removing async call at [{exitCallToRemove.getCallingMethod()}] from Snapshot");
                    }
                    i++;
                }
                exitCalls = newExitCalls;
            }
        }
        
        /// <summary>to set another call element</summary>
        /// <param name="child">another call element</param>
        public virtual void addChild(CallElement child)
        {
            // After flatten the tree is frozen, and added children are dropped without being
            // parented.
            if (children != null)
            {
                return; // already flattened.
            }
            
            if (child != null)
            {
                child.parent = this;
            }
            
            // With no children yet, the first child goes into firstChild without a list. A null
            // child is stored too.
            if (firstChild == null && childrenList == null)
            {
                firstChild = child;
                return;
            }
            // On the second child, firstChild moves into a new list so the two storage forms never
            // coexist.
            if (firstChild != null && childrenList == null)
            {
                childrenList = new List<CallElement>(4);
                childrenList.Add(firstChild);
                firstChild = null;
            }
            childrenList!.Add(child);
        }

        /// <summary>
        /// Checks storage in the same order as getChildCount: the flattened array, then the single
        /// child, then the list.
        /// </summary>
        public virtual CallElement? getLastChild()
        {
            if (children != null)
            {
                if (children.Length > 0)
                {
                    return children[children.Length - 1];
                }
                else
                {
                    return null;
                }
            }
            else if (firstChild != null)
            {
                return firstChild;
            }
            else if (childrenList != null)
            {
                if (childrenList.Count > 0)
                {
                    return childrenList[childrenList.Count - 1];
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        public virtual int getChildCount()
        {
            if (children != null)
            {
                return children.Length;
            }
            else if (firstChild != null)
            {
                return 1;
            }
            else if (childrenList != null)
            {
                return childrenList.Count;
            }
            return 0;
        }

        /// <returns>the blockTime< </returns>
        public virtual long getBlockTime()
        {
            return blockTime;
        }

        /// <summary>to set Block time for entry</summary>
        /// <param name="blockTime">blockTime to set</param>
        public virtual void setBlockTime(long blockTime)
        {
            this.blockTime = blockTime;
        }

        /// <returns>the waitTime< </returns>
        public virtual long getWaitTime()
        {
            return waitTime;
        }

        /// <summary>to set Wait Time for entry</summary>
        /// <param name="waitTime">waitTime to set</param>
        public virtual void setWaitTime(long waitTime)
        {
            this.waitTime = waitTime;
        }

        public virtual long getCpuTime()
        {
            return cpuTime;
        }

        public virtual void setCpuTime(long cpuTime)
        {
            this.cpuTime = cpuTime;
        }
            
        /// <returns>the waitTimeInMillis< </returns>
        public virtual long getResourceWaitTime()
        {
            return resourceWaitTime;
        }
        
        /// <param name="resourceWaitTime">The waitTimeInMillis to set.</param>
        public virtual void setResourceWaitTime(long resourceWaitTime)
        {
            this.resourceWaitTime = resourceWaitTime;
        }

        public virtual int getNumOfChildren()
        {
            return numOfChildren;
        }

        public virtual void setNumOfChildren(int numOfChildren)
        {
            this.numOfChildren = numOfChildren;
        }

        /// <summary>
        /// May hand back the live childrenList, so changes made through it alter this element.
        /// </summary>
        public virtual IList<CallElement> getChildrenListForDebug()
        {
            if (children != null)
            {
                return CollectionHelper.asList<CallElement>(children);
            }
            else if (firstChild != null)
            {
                return new List<CallElement>(1){firstChild};
            }
            else if (childrenList != null)
            {
                return childrenList;
            }
            else
            {
                return CollectionHelper.emptySerializableList<CallElement>();
            }
        }

        /// <param name="serviceEndPointId"> to be added</param>
        public virtual void addServiceEndPointId(long serviceEndPointId)
        {
            // Lazy initialization to save precious memory
            if (serviceEndPointIdsList == null)
            {
                // Nullable longs are used so the list type matches its public accessors.
                serviceEndPointIdsList = new List<long?>(4);
            }
            serviceEndPointIdsList.Add(serviceEndPointId);
        }

        public virtual IList<long?>? getServiceEndPointIdsList()
        {
            return this.serviceEndPointIdsList;
        }

        /// <returns>the lockArray< </returns>
        public virtual ContentionInfo[]? getLockArray()
        {
            return lockArray;
        }

        /// <param name="lockArray">the lockArray to set</param>
        public virtual void setLockArray(ContentionInfo[]? lockArray)
        {
            // The lock array is set only through setClosed, from the lock list.
            throw new NotImplementedException("Setting lock array not supported");
        }

        public virtual void setResourceDelays(ResourceDelay[] resourceDelays)
        {
            throw new NotImplementedException("Setting resource delays not supported");
        }

        public virtual void setServiceEndPointIdsList(IList<long?>? serviceEndPointIdsList)
        {
            this.serviceEndPointIdsList = serviceEndPointIdsList;
        }

        /// <summary>to get the endpoint id/s from the snapshot call element</summary>
        /// <returns>the service endpoint id</returns>
        public virtual long[]? getServiceEndPointIds()
        {
            return this.serviceEndPointIds;
        }

        public virtual void setServiceEndPointIds(long[] serviceEndPointIds)
        {
            this.serviceEndPointIds = serviceEndPointIds;
        }

        public virtual List<ContentionInfo> getLockList()
        {
            if (lockList == null)
            {
                lockList = new List<ContentionInfo>();
            }
            return lockList;
        }
        
        public virtual ResourceDelay[]? getResourceDelays()
        {
            return resourceDelays;
        }
        
        public virtual IList<ResourceDelay>? getListOfResourceDelays()
        {
            return listOfResourceDelays;
        }
        
        public virtual void setListOfResourceDelays(IList<ResourceDelay> listOfResourceDelays)
        {
            this.listOfResourceDelays = listOfResourceDelays;
        }
        
        //Clear everything of this CallElement
        public virtual void reset()
        {
            type = null;
            name = null;
            names = null;
            className = null;
            methodName = null;
            lineNumber = 0;
            loop = false;
            loopCount = 0;
            timeSpentInMilliSec = 0;
            properties = null;

            //All contained call elements are assumed to have been released to the cache
            // at the time this one is released. So we merely throw away the references
            // here.
            children = null;
            firstChild = null;
            childrenList = null;

            exitCalls = null;
            exitCallList = null;
            startTimeInMilliSecs = 0L;
            resourceWaitTime = 0L;
            closed = false;
            parent = null;

            serviceEndPointIds = null;
            serviceEndPointIdsList = null;

            if (lockList != null)
            {
                lockList.Clear();
            }

            lockArray = null;
            resourceDelays = null;
            listOfResourceDelays = null;
        }

        /// <returns>Returns a copy of this object and its children(if present).</returns>
        public virtual CallElement deepCopy()
        {
            // Copies identity, timing and the child subtree. Exit calls, lock data, resource
            // delays and the unflattened list forms are not copied. NameValuePair entries are
            // shared, not cloned.
            CallElement copy = new CallElement();
            copy.setType(getType());
            copy.setNames(getNames() != null ? getNames().CloneArray<string>() : null);
            copy.setClassName(getClassName());
            copy.setMethodName(getMethodName());
            copy.setLineNumber(getLineNumber());
            copy.setLoop(isLoop());
            copy.setLoopCount(getLoopCount());
            copy.setTimeSpentInMilliSec(getTimeSpentInMilliSec());
            copy.setProperties(getProperties() != null ? getProperties().CloneArray<NameValuePair>() : null);

            // getChildren never returns null, so this always runs. An unflattened element
            // therefore copies with an empty children array.
            if (getChildren() != null)
            {
                var childrenCopy = new CallElement[getChildren().Length];
                for (int i = 0; i < getChildren().Length; i++)
                {
                    if (getChildren()[i] != null)
                    {
                        childrenCopy[i] = getChildren()[i]!.deepCopy();
                    }
                }
                copy.setChildren(childrenCopy);
            }

            copy.setBlockTime(getBlockTime());
            copy.setWaitTime(getWaitTime());
            copy.setCpuTime(getCpuTime());
            copy.setResourceWaitTime(getResourceWaitTime());

            if (getServiceEndPointIds() != null)
            {
                copy.setServiceEndPointIds(getServiceEndPointIds().CloneArray());
            }
            return copy;
        }
    }
}

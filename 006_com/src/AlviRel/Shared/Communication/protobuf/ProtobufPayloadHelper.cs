/*
 * Translates between the controller's DTO classes and the generated protobuf messages, in both
 * directions. Call graphs go from DTO to protobuf: the tree is walked into a flat list of
 * wrappers, each holding one element stripped of its children plus a child count. Each element is
 * converted by an explicit stack walk rather than recursion. Incoming transient events go from
 * protobuf to DTO, with operation parameters dispatched on which config message is set. Outgoing
 * operation results go back to protobuf through a static table keyed by the result's runtime type.
 * Null DTO strings become empty strings because generated protobuf setters reject null.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using AlviRel.Utils.Communication;
using Com.Ralbevel.Ee.Dto.Pb;
using Alvirel.Pb.Common;
using com.alvirel.ee.controller.api;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.controller.api.dto.transientoperations;
using com.alvirel.ee.events;
using com.alvirel.ee.util.collections;
using AlviRel.Log;

namespace AlviRel.Shared.Communication.protobuf
{
    internal class ProtobufPayloadHelper
    {
        /// <summary>
        /// Nodes go in with addFirst and come out with removeLast, so the list acts as a queue and
        /// the tree is emitted level by level, with children in their original order. NumOfChildren
        /// lets the receiver rebuild the tree: a root with children A and B, where A has child C,
        /// becomes root(2), A(1), B(0), C(0). A null root adds nothing.
        /// </summary>
        private static void FlattenToList(IList<DotnetCallElementWrapper> list, com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement dto_ce_root)
        {
            var currentCallNode = dto_ce_root;
            if (currentCallNode != null)
            {
                ILinkedList<com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement> dfs = new LinkedListImpl<com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement>();
                dfs.addFirst(currentCallNode);
                while (dfs.Count != 0)
                {
                    var dto_ce = dfs.removeLast();
                    var children = dto_ce.getChildren();

                    var wrapper = new DotnetCallElementWrapper()
                    {
                        NumOfChildren = 0
                    };
                    if (children != null)
                    {
                        wrapper.NumOfChildren = children.Length;
                        for (int i = 0; i < wrapper.NumOfChildren; i++)
                        {
                            dfs.addFirst(children[i]);
                        }
                    }
                    
                    // Children are cleared on the source DTO before conversion so Convert emits
                    // only this node, not its whole subtree again. The caller's DTO tree is left
                    // without children afterwards. The children array was taken above, so the walk
                    // still continues.
                    dto_ce.setChildren(null);
                    wrapper.CallElement = Convert(dto_ce);

                    list.Add(wrapper);
                }
            }
        }

        /// <summary>
        /// Walks the subtree with two stacks kept in step, so each popped DTO is paired with the
        /// protobuf node made for it. Child nodes are appended to pb.Children in source order when
        /// their parent is processed, so output order is kept even though the stack pops children
        /// last to first. When called from FlattenToList the children are null and only the root
        /// node is filled.
        /// </summary>
        public static Com.Ralbevel.Ee.Dto.Pb.CallElement Convert(com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement dto_ce)
        {
            Stack<com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement> queue = new Stack<com.alvirel.ee.controller.api.dto.transactionmonitor.CallElement>();
            Stack<Com.Ralbevel.Ee.Dto.Pb.CallElement> queuepb = new Stack<Com.Ralbevel.Ee.Dto.Pb.CallElement>();
            var root = new Com.Ralbevel.Ee.Dto.Pb.CallElement();
            queue.Push(dto_ce);
            queuepb.Push(root);
            while (queue.Count != 0)
            {
                var dto = queue.Pop();
                var pb = queuepb.Pop();
                pb.Type = dto.getType().ToString();
                // Generated protobuf string setters throw on null, hence the ?? string.Empty on
                // every string copied from a DTO.
                pb.Name = dto.getName() ?? string.Empty;
                ProtobufPayload.Convert(pb.Names, dto.getNames());
                pb.ClassName = dto.getClassName() ?? string.Empty;
                pb.MethodName = dto.getMethodName() ?? string.Empty;
                pb.LineNumber = dto.getLineNumber();
                pb.Loop = dto.isLoop();
                pb.LoopCount = dto.getLoopCount();
                pb.TimeSpentInMilliSec = dto.getTimeSpentInMilliSec();
                Convert(pb.Properties, dto.getProperties());
                if (dto.getChildren() != null)
                {
                    foreach (var item in dto.getChildren())
                    {
                        queue.Push(item);
                        var pbItem = new Com.Ralbevel.Ee.Dto.Pb.CallElement();
                        pb.Children.Add(pbItem);
                        queuepb.Push(pbItem);
                    }
                }
                if (dto.getExitCalls() != null)
                {
                    foreach (var ec in dto.getExitCalls())
                    {
                        var pbEc = new Com.Ralbevel.Ee.Dto.Pb.SnapshotExitCall()
                        {
                            Type = ec.getType().ToString(),
                            CustomExitPointId = ec.getCustomExitPointId(),
                            DetailString = ec.getDetailString() ?? string.Empty
                        };
                        Convert(pbEc.Properties, ec.getProperties());
                        pbEc.ToComponentId = ec.getToComponentId() ?? string.Empty;
                        pbEc.TimeTakenInMillis = ec.getTimeTakenInMillis();
                        pbEc.Count = ec.getCount();
                        pbEc.ErrorCount = ec.getErrorCount();
                        pbEc.ErrorDetails = ec.getErrorDetails() ?? string.Empty;
                        pbEc.SnapshotSequenceCounter = ec.getSnapshotSequenceCounter() ?? string.Empty;
                        pbEc.CallingMethod = ec.getCallingMethod() ?? string.Empty;
                        // ExitPointName is left at the protobuf default when the DTO value is null
                        // or empty.
                        if (!string.IsNullOrEmpty(ec.getExitPointName()))
                            pbEc.ExitPointName = ec.getExitPointName() ?? string.Empty;
                        pbEc.Timestamp = ec.getTimestamp();
                        pbEc.RemoteSnapshotGuid = ec.getRemoteSnapshotGuid() ?? string.Empty;
                        pb.ExitCalls.Add(pbEc);
                    }
                }
                pb.BlockTime = dto.getBlockTime();
                pb.WaitTime = dto.getWaitTime();
                pb.ResourceWaitTime = dto.getResourceWaitTime();
                if (dto.getServiceEndPointIds() != null)
                {
                    foreach (var id in dto.getServiceEndPointIds())
                        pb.ServiceEndPointIds.Add(id);
                }
            }

            return root;
        }

        /// <summary>
        /// The element tree goes into CallElementWrappers as a flat list rather than into the
        /// CallGraph message. Flattening strips the children from every element of cg's tree.
        /// </summary>
        public static DotnetCallGraphWrapper Convert(com.alvirel.ee.controller.api.dto.transactionmonitor.CallGraph cg)
        {
            var pbset = new DotnetCallGraphWrapper()
            {
                CallGraph = new Com.Ralbevel.Ee.Dto.Pb.CallGraph()
                {
                    DataTruncationMessage = cg.getDataTruncationMessage() ?? string.Empty,
                    ExcludedPackages = cg.getExcludedPackages() ?? string.Empty
                }
            };
            Convert(pbset.CallGraph.NameValuePair, cg.getNameValuePair());
            FlattenToList(pbset.CallElementWrappers, cg.getRoot());
            // TotalElementCount is copied from the DTO, not counted from the flattened list.
            pbset.CallGraph.TotalElementCount = cg.getTotalElementCount();
            pbset.CallGraph.DataTruncated = cg.isDataTruncated();
            // CpuTimeEnabled is set to true whatever the source graph holds.
            pbset.CallGraph.CpuTimeEnabled = true;
            return pbset;
        }

        /// <summary>
        /// Appends to nvs without clearing it and keeps the order of dto_nvs; a null on either side
        /// adds nothing.
        /// </summary>
        public static void Convert(IList<Alvirel.Pb.Common.NameValuePair> nvs, com.alvirel.ee.controller.api.dto.NameValuePair[] dto_nvs)
        {
            if (nvs == null || dto_nvs == null)
                return;
            for (int i = 0; i < dto_nvs.Length; ++i)
            {
                var item = dto_nvs[i];
                var pbnv = new Alvirel.Pb.Common.NameValuePair()
                {
                    Name = item.getName() ?? string.Empty,
                    Value = item.getValue() ?? string.Empty
                };
                nvs.Add(pbnv);
            }
        }

        /// <summary>
        /// The reverse of the overload above; the destination comes first in both, and each pair
        /// goes through the single-pair converter below.
        /// </summary>
        public static void Convert(IList<com.alvirel.ee.controller.api.dto.NameValuePair> dto_nvs, IList<Alvirel.Pb.Common.NameValuePair> nvs)
        {
            if (nvs == null || dto_nvs == null)
                return;
            for (int i = 0; i < nvs.Count; ++i)
            {
                dto_nvs.Add(Convert(nvs[i]));
            }
        }

        public static com.alvirel.ee.controller.api.dto.NameValuePair Convert(Alvirel.Pb.Common.NameValuePair pbNameValuePair)
        {
            var result = new com.alvirel.ee.controller.api.dto.NameValuePair();
            result.setName(pbNameValuePair.Name);
            result.setValue(pbNameValuePair.Value);
            return result;
        }

        /// <summary>
        /// Each protobuf event is converted through the TransientEventData overload and set, in the
        /// same order, as the DTO's transient operation sessions.
        /// </summary>
        public static com.alvirel.ee.events.ResponsePiggyBackObject Convert(Com.Ralbevel.Ee.Dto.Pb.ResponsePiggyBackObject data)
        {
            var dotnetObject = new com.alvirel.ee.events.ResponsePiggyBackObject();
            var transientSessions = new List<com.alvirel.ee.events.TransientEventData>();

            foreach (var item in data.Events)
            {
                transientSessions.Add(Convert(item));
            }

            dotnetObject.setTransientOperationSessions(transientSessions);

            return dotnetObject;
        }

        public static com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch Convert(Com.Ralbevel.Ee.Dto.Pb.StringMatch data)
        {
            var SM = new com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch();
            // Enum.Parse is case-sensitive here and throws ArgumentException if MatchType is empty
            // or names no StringMatchType member, which fails the whole conversion.
            SM.setMatchType((StringMatchType)Enum.Parse(typeof(StringMatchType), data.MatchType));
            SM.setMatchPattern(data.MatchPattern);
            SM.setInverse(data.Inverse);
            // The repeated fields are copied into new arrays, so the DTO shares no storage with
            // the protobuf message.
            SM.setInList((new List<string>(data.InList)).ToArray());
            SM.setExtendedMatchType(data.ExtendedMatchType);
            SM.setExtendedMatchPattern(data.ExtendedMatchPattern);
            SM.setRegexGroups((new List<int>(data.RegexGroups)).ToArray());

            return SM;
        }

        public static com.alvirel.ee.events.TransientEventData Convert(Com.Ralbevel.Ee.Dto.Pb.TransientEventData data)
        {
            var dotnetObject = new com.alvirel.ee.events.TransientEventData();
            dotnetObject.setSessionId(data.SessionId);
            dotnetObject.setSessionType(data.SessionType);
            dotnetObject.setOperation(data.Operation);
            dotnetObject.setNodeId(data.NodeId);
            dotnetObject.setOpId(data.OpId);
            dotnetObject.setTransientBTSessionId(data.TransientBTSessionId);
            dotnetObject.setTransientBTSessionOperationId(data.TransientBTSessionOperationId);
            var transientOperationParams = new List<ITransientOperationParameters>();

            // Each parameter goes through the OperationParameter overload, which throws when
            // neither config is set; that aborts the whole event conversion.
            foreach (var item in data.Npv)
            {
                transientOperationParams.Add(Convert(item));
            }

            dotnetObject.setNvpList(transientOperationParams.ToArray());
            dotnetObject.setTimestamp(data.Timestamp);

            return dotnetObject;
        }

        /// <summary>
        /// Only the session id is copied into the DTO.
        /// </summary>
        public static com.alvirel.ee.controller.api.dto.transientoperations.TransientBTDiscoveryConfig Convert(Com.Ralbevel.Ee.Dto.Pb.TransientBTDiscoveryConfig pbConfig)
        {
            var dotnetConfig = new com.alvirel.ee.controller.api.dto.transientoperations.TransientBTDiscoveryConfig();
            dotnetConfig.setTransientBTSessionId(pbConfig.TransientBTSessionId);

            return dotnetConfig;
        }

        public static com.alvirel.ee.controller.api.dto.transientoperations.ClassMethodBrowserConfig Convert(Com.Ralbevel.Ee.Dto.Pb.ClassMethodBrowserConfig data)
        {
            var cmb = new com.alvirel.ee.controller.api.dto.transientoperations.ClassMethodBrowserConfig();

            // An unset message field reads as null in generated protobuf code, so the filter is
            // converted only when present.
            if (data.PackageFilter != null)
            {
                cmb.setPackageFilter(Convert(data.PackageFilter));
            }

            // An empty MatchType leaves the DTO's default match type in place instead of failing
            // in Enum.Parse.
            if (!string.IsNullOrEmpty(data.MatchType))
            {
                cmb.setMatchType((POJOMatchType)Enum.Parse(typeof(POJOMatchType), data.MatchType));
            }
            cmb.setTargetClassName(data.TargetClassName);
            cmb.setMethodInfoOperation(data.MethodInfoOperation);
            cmb.setAllInstrumentedClasses(data.AllInstrumentedClasses);
            cmb.setTransientSessionId(data.TransientSessionId);
            cmb.setTransientSessionOpId(data.TransientSessionOpId);

            return cmb;
        }

        /// <summary>
        /// The two config fields are checked in this order, so ClassMethodBrowserConfig wins if
        /// both are set. With neither set, NotImplementedException is thrown.
        /// </summary>
        public static ITransientOperationParameters Convert(Com.Ralbevel.Ee.Dto.Pb.TransientEventData.Types.OperationParameter data)
        {
            if (data.ClassMethodBrowserConfig != null)
            {
                return Convert(data.ClassMethodBrowserConfig);
            }
            else if (data.TransientBTDiscoveryConfig != null)
            {
                return Convert(data.TransientBTDiscoveryConfig);
            }

            throw new NotImplementedException("Cannot convert TransientEventData parameter");
        }

        /// <summary>
        /// A null class list yields an empty ClassesInfo; Truncated is copied either way.
        /// </summary>
        public static Com.Ralbevel.Ee.Dto.Pb.ClassBrowseOperationResult Convert(com.alvirel.ee.controller.api.dto.transientoperations.ClassBrowseOperationResult data)
        {
            var pbResult = new Com.Ralbevel.Ee.Dto.Pb.ClassBrowseOperationResult();
            if (data.getClassesInfo() != null)
            {
                foreach (var item in data.getClassesInfo())
                {
                    pbResult.ClassesInfo.Add(Convert(item));
                }

            }
            pbResult.Truncated = data.isTruncated();

            return pbResult;
        }

        /// <summary>
        /// Same shape as the class browse converter, applied to methods.
        /// </summary>
        public static Com.Ralbevel.Ee.Dto.Pb.MethodBrowseOperationResult Convert(com.alvirel.ee.controller.api.dto.transientoperations.MethodBrowseOperationResult data)
        {
            var pbResult = new Com.Ralbevel.Ee.Dto.Pb.MethodBrowseOperationResult();
            if (data.getMethodsInfo() != null)
            {
                foreach (var item in data.getMethodsInfo())
                {
                    pbResult.MethodsInfo.Add(Convert(item));
                }
            }

            pbResult.Truncated = data.isTruncated();

            return pbResult;
        }

        public static Com.Ralbevel.Ee.Dto.Pb.ClassBrowseInfo Convert(com.alvirel.ee.controller.api.dto.transientoperations.ClassBrowseInfo data)
        {
            return new Com.Ralbevel.Ee.Dto.Pb.ClassBrowseInfo()
            {
                Instrumented = data.isInstrumented(),
                Name = data.getName() ?? string.Empty,
                NodeId = data.getNodeId()
            };
        }
        public static Com.Ralbevel.Ee.Dto.Pb.MethodBrowseInfo Convert(com.alvirel.ee.controller.api.dto.transientoperations.MethodBrowseInfo data)
        {
            var pbMethodInfo = new Com.Ralbevel.Ee.Dto.Pb.MethodBrowseInfo()
            {
                Name = data.getName() ?? string.Empty,
                ReturnType = data.getReturnType() ?? string.Empty,
                ParamLength = data.getParamLength(),
                Instrumented = data.isInstrumented(),
                AbstractMethod = data.isAbstractMethod(),
                FinalMethod = data.isFinalMethod(),
                NativeMethod = data.isNativeMethod(),
                StaticMethod = data.isStaticMethod(),
                SynchronizedMethod = data.isSynchronizedMethod(),
                PrivateMethod = data.isPrivateMethod(),
                ProtectedMethod = data.isProtectedMethod(),
                PublicMethod = data.isPublicMethod(),
                InterceptorDescription = data.getInterceptorDescription() ?? string.Empty
            };
            // Parameter type strings are appended in the DTO's order after the scalar fields are
            // set.
            pbMethodInfo.Params.AddRange(data.getParams());

            return pbMethodInfo;
        }

        /// <summary>
        /// Each call graph goes through the CallGraph overload, but only its CallGraph message is
        /// kept, so the flattened CallElementWrappers built for it are dropped. Each source graph
        /// also loses its children in the process.
        /// </summary>
        public static Com.Ralbevel.Ee.Dto.Pb.UninstrumentedTrafficDiscoveryResult Convert(com.alvirel.ee.controller.api.dto.transientoperations.UninstrumentedTrafficDiscoveryResult result)
        {
            Com.Ralbevel.Ee.Dto.Pb.UninstrumentedTrafficDiscoveryResult pbResult = new Com.Ralbevel.Ee.Dto.Pb.UninstrumentedTrafficDiscoveryResult();
            foreach (com.alvirel.ee.controller.api.dto.transactionmonitor.CallGraph getCallGraph in result.getCallGraph())
            {
                pbResult.CallGraphs.Add(Convert(getCallGraph).CallGraph);
            }
            return pbResult;
        }

        /// <summary>
        /// Keys are exact runtime types, so a subclass of one of these three result types has no
        /// entry. Each entry casts the result back to its key type and sets the matching field of a
        /// new OperationResult.
        /// </summary>
        private static readonly Dictionary<Type, OperationResultConverter> OperationResultConverters = new Dictionary<System.Type, OperationResultConverter>()
        {
            { typeof(com.alvirel.ee.controller.api.dto.transientoperations.ClassBrowseOperationResult), (data) =>
                {
                    return new Com.Ralbevel.Ee.Dto.Pb.TransientEventData.Types.OperationResult
                    {
                        ClassBrowseOperationResult = Convert((com.alvirel.ee.controller.api.dto.transientoperations.ClassBrowseOperationResult)data)
                    };
                }
            },

            { typeof(com.alvirel.ee.controller.api.dto.transientoperations.MethodBrowseOperationResult), (data) =>
                {
                    return new Com.Ralbevel.Ee.Dto.Pb.TransientEventData.Types.OperationResult
                    {
                        MethodBrowseOperationResult = Convert((com.alvirel.ee.controller.api.dto.transientoperations.MethodBrowseOperationResult)data)
                    };
                }
            },

            { typeof(com.alvirel.ee.controller.api.dto.transientoperations.UninstrumentedTrafficDiscoveryResult), (data) =>
                {
                    return new Com.Ralbevel.Ee.Dto.Pb.TransientEventData.Types.OperationResult
                    {
                        UninstrumentedTrafficDiscoveryResult = Convert((com.alvirel.ee.controller.api.dto.transientoperations.UninstrumentedTrafficDiscoveryResult)data)
                    };
                }
            }
        };

        /// <summary>
        /// Signature of the table's entries: one operation result in, the wrapping protobuf
        /// OperationResult out.
        /// </summary>
        private delegate Com.Ralbevel.Ee.Dto.Pb.TransientEventData.Types.OperationResult OperationResultConverter(ITransientOperationResult data);

        /// <summary>
        /// Looks up data.GetType() in the table and throws NotImplementedException for any type
        /// without an entry.
        /// </summary>
        public static Com.Ralbevel.Ee.Dto.Pb.TransientEventData.Types.OperationResult Convert(ITransientOperationResult data)
        {
            var type = data.GetType();
            if (OperationResultConverters.ContainsKey(type))
            {
                return OperationResultConverters[type](data);
            }
            throw new NotImplementedException(string.Format("Converter does not exist for {0}", type));
        }

        /// <summary>
        /// Scalar fields are copied with nulls turned into empty strings. Each entry of getData()
        /// is then converted and appended to Data in order; a null list leaves Data empty.
        /// </summary>
        public static Com.Ralbevel.Ee.Dto.Pb.TransientEventData Convert(com.alvirel.ee.events.TransientEventData data)
        {
            var transientEvent = new Com.Ralbevel.Ee.Dto.Pb.TransientEventData()
            {
                SessionId = data.getSessionId() ?? string.Empty,
                SessionType = data.getSessionType() ?? string.Empty,
                Operation = data.getOperation() ?? string.Empty,
                NodeId = data.getNodeId(),
                OpId = data.getOpId() ?? string.Empty,
                TransientBTSessionId = data.getTransientBTSessionId() ?? string.Empty,
                TransientBTSessionOperationId = data.getTransientBTSessionOperationId() ?? string.Empty,
                Timestamp = data.getTimestamp()
            };

            if (data.getData() != null)
            {
                foreach (var seri in data.getData())
                {
                    transientEvent.Data.Add(Convert(seri));
                }
            }

            return transientEvent;
        }
    }
}

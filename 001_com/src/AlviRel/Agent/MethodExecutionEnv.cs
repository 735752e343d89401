using System.Collections.Generic;

namespace AlviRel.Agent
{
    /// <summary>
    /// One call of a rewritten method as the profiler hands it to InterceptorManager: the invoked
    /// object, arguments, result or exception, and the interceptors assigned to the method, each with
    /// its transformation context id at the same index.
    /// </summary>
    public class MethodExecutionEnv
    {
        /// <summary>
        /// Set once the agent has started and its interceptors can be handed out.
        /// </summary>
        internal static volatile bool AgentStarted;

        [System.ThreadStatic]
        private static MethodExecutionEnv _current;

        /// <summary>
        /// The environment whose interceptors are being handed out on this thread, for factories
        /// that choose an interceptor by the invoked object; null outside that.
        /// </summary>
        public static MethodExecutionEnv Current
        {
            get => _current;
            internal set => _current = value;
        }

        public object This { get; private set; }
        public string DeclaringType { get; set; }
        public string MethodName { get; set; }
        public string Signature { get; private set; }
        public object[] ParameterValues { get; set; }
        public object Returnvalue { get; set; }
        public object Exception { get; set; }
        public int TransformationId { get; set; }
        public int[] TransformationCtxIDs { get; set; }
        public string[] InterceptorNames { get; set; }
        public int CurrentInterceptorIndex { get; set; }
        public bool? IsInterceptionDisabled { get; set; }
        public Stack<InterceptorState> InterceptorStates { get; } = new Stack<InterceptorState>();

        public string CurrentInterceptorName =>
            InterceptorNames != null && CurrentInterceptorIndex >= 0 && CurrentInterceptorIndex < InterceptorNames.Length
                ? InterceptorNames[CurrentInterceptorIndex]
                : null;

        /// <summary>
        /// -1 when the current interceptor was assigned without a context id.
        /// </summary>
        public int CurrentTransformationContextId =>
            TransformationCtxIDs != null && CurrentInterceptorIndex >= 0 && CurrentInterceptorIndex < TransformationCtxIDs.Length
                ? TransformationCtxIDs[CurrentInterceptorIndex]
                : -1;

        public void SetThis(object value)
        {
            This = value;
        }

        /// <summary>
        /// The resolved operation name replaces the method name as well, so naming uses it.
        /// </summary>
        public void SetSignature(string signature)
        {
            Signature = signature;
            MethodName = signature;
        }

        /// <summary>
        /// The call the rewritten method makes before its body. Its frame marks where the agent's
        /// interceptors begin in a stack sample (the call graph's root node, RootNodeHelper), so it
        /// is never inlined.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MethodBegin()
        {
            InterceptorManager.MethodBegin(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void MethodEnd()
        {
            InterceptorManager.MethodEnd(this);
        }

        /// <summary>
        /// Readies the environment for a new round of interceptors; false while the agent has not
        /// started, so the call runs without interception.
        /// </summary>
        public virtual bool Initialize()
        {
            CurrentInterceptorIndex = 0;
            IsInterceptionDisabled = null;
            InterceptorStates.Clear();
            return AgentStarted;
        }
    }
}

namespace AlviRel.Agent.Conf
{
    public sealed partial class MethodTransformation
    {
        public MethodTransformation(string interceptorClassName, int transformationContextId = -1)
            : this(MethodTransformationType.Classic, interceptorClassName, transformationContextId)
        {
        }

        /// <summary>
        /// Interceptors and ContextIds are filled in step, so index i of each list refers to the
        /// same interceptor.
        /// </summary>
        public MethodTransformation(MethodTransformationType transformationType, string interceptorClassName, int transformationContextId = -1) : this()
        {
            Type = transformationType;
            Interceptors.Add(interceptorClassName);
            ContextIds.Add(transformationContextId);
        }
    }
}

using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;

namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
    /// <summary>
    /// <para>
    /// This class serves a similar purpose to AMethodIntercepter, but is designed to execute
    /// without exposing the parameters to the BCI Processor.
    /// </para>
    /// <para>
    /// The method onMethodBegin will always be called at the beginning of the target method.
    /// The parameter "1" passed to the method is an arbitrary int that is passed back to you -
    /// in the future, we might let you pass in additional context to this method, that you can check when
    /// the method is triggered (this method is pre-configured at agent start).
    /// </para>
    /// <para>
    /// The method onMethodEnd will be called at the end of the target method, but
    /// ONLY IF  onMethodBegin creates and returns a non-null context object.
    /// </para>
    /// </summary>
    public abstract class AFastMethodInterceptor : AMethodInterceptor
    {
        /// <summary>
        /// Per the class notes, a null return means onMethodEnd is skipped unless
        /// shouldCallOnMethodEnd is true.
        /// </summary>
        public abstract object onMethodBegin(object invokedObject, string className, string methodName,
            object[] paramValues, int transformationId);

        public abstract void onMethodEnd(object state, object invokedObject, string className, string methodName,
            object[] paramValues, Exception thrownException, object returnValue, int transformationId);

        public abstract int getInterceptorId();

        /// <summary>
        /// Flips whether the parameters of the invoked method are passed into the
        /// <see cref="onMethodBegin(object, string, string, object[], int)"/> callback.
        /// <p>
        /// It is otherwise more performant to avoid passing the parameter values through
        /// if they are not needed, especially as BCI instrumented method calls are made on
        /// this callback.
        /// </p>
        /// </summary>
        public virtual bool shouldPassParamsToOnMethodBegin()
        {
            // With false, paramValues is not populated, which avoids the cost of passing
            // parameters.
            return false;
        }

        /// <summary>
        /// Flips on whether the onMethodEnd callback should be skipped all together if onMethodBegin returns
        /// a null tracking context.
        /// </summary>
        public virtual bool shouldCallOnMethodEnd()
        {
            // With false, a null state from onMethodBegin skips onMethodEnd. Override to true to
            // always be called.
            return false;
        }

        /// <summary>
        /// Flips whether to send the returning value from the methodInterceptor to
        /// {@link BciMethodInterceptor#onMethodEnd(Object, Object, String, String, Object[], Throwable, Object, Integer)}
        /// call back.
        /// <p>
        /// It is otherwise more performant to avoid passing the return value through
        /// if they are not needed.
        /// </p>
        /// </summary>
        public virtual bool shouldPassReturnValueToOnMethodEnd()
        {
            // With false, returnValue is not supplied to onMethodEnd.
            return false;
        }

        /// <summary>
        /// Transformation ids arrive per call as a parameter instead. Sealed and throwing, so
        /// stored ids cannot be used.
        /// </summary>
        [Obsolete]
        public override sealed void setTransformationId(int transformationId)
        {
            throw new NotImplementedException();
        }

        [Obsolete]
        public override sealed int getTransformationId()
        {
            throw new NotImplementedException();
        }
    }
}

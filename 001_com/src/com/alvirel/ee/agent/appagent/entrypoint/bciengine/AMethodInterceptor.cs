/*
 * Base for method interceptors. Subclasses give a name and a description, and the priority is 0
 * unless overridden. A transformation id stored by setTransformationId is read back unchanged by
 * getTransformationId.
 */
namespace com.alvirel.ee.agent.appagent.entrypoint.bciengine
{
    public abstract class AMethodInterceptor
    {
        private int transformationId;

        public abstract string getName();

        public abstract string getDescription();

        public virtual int getPriority()
        {
            return 0;
        }

        public virtual void setTransformationId(int transformationId)
        {
            this.transformationId = transformationId;
        }

        public virtual int getTransformationId()
        {
            return transformationId;
        }
    }
}

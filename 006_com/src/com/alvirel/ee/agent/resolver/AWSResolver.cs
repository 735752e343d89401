/*
 * Fetches instance user data through a CloudInstanceDataWebServiceResolverHelper built around this
 * resolver, then passes the response's userData to parseUserDataResponse from the base class.
 * cancelResolution and cleanUpAfterRun hand straight off to the helper. run logs any exception and
 * does not rethrow it. No controller memento is ever returned, and partial completion is always
 * reported false.
 */
using System;

namespace com.alvirel.ee.agent.resolver
{
    /// <summary>
    /// Resolver reading the user data of AWS EC2 instances.
    /// </summary>
    public class AWSResolver : ACloudInstanceUserDataResolver
    {
        private readonly CloudInstanceDataWebServiceResolverHelper cloudInstanceDataWebServiceResolverHelper;

        public AWSResolver(com.alvirel.ee.util.logging.vr logger)
            : base(logger)
        {
            // The helper must be assigned before the cleanUpAfterRun call below, because that call
            // dereferences this field.
            this.cloudInstanceDataWebServiceResolverHelper = new CloudInstanceDataWebServiceResolverHelper(this, logger);
            cleanUpAfterRun();
        }

        public override string getName()
        {
            return "AWS Resolver";
        }

        public override void run()
        {
            CloudInstanceDataWebServiceResolverHelper.WebServiceResponse response = null;

            logger.debug(getName() + " starting run...");

            try
            {
                // get user data
                response = (CloudInstanceDataWebServiceResolverHelper.WebServiceResponse)cloudInstanceDataWebServiceResolverHelper.j(true, false);

                if (response != null)
                {
                    parseUserDataResponse(response.userData);
                }
            }
            catch (Exception e)
            {
                logger.error("Error attempting to resolve " + getName() + ".", e);
            }
            finally
            {
                logger.debug(getName() + " completed run.");
            }
        }

        public override void cancelResolution()
        {
            cloudInstanceDataWebServiceResolverHelper.l();
        }

        public override void cleanUpAfterRun()
        {
            cloudInstanceDataWebServiceResolverHelper.i();
        }

        public override oj.sq getControllerInfoMemento()
        {
            return null;
        }

        public override bool resolutionPartiallyCompleted()
        {
            return false;
        }
    }
}

/*
 * Runnable agent task whose run method only asks ConfigurationDeploymentManager to register the
 * deployer with the controller.
 */
using AlviRel.Coordinator;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto;
using System.Web;

namespace AlviRel.Coordinator
{
    class DeployerConfigRegistrationTask : com.alvirel.ee.util.csspecific.threads.IAgentRunnable
    {
        public void run()
        {
            ConfigurationDeploymentManager.RegisterDeployerToController();
        }
    }
}

/*
 * Extends the kernel host contract with access to the running IKernel.
 */
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	public interface IJavaAgent : IKernelHost
	{
		IKernel getKernel();
	}
}

/*
 * Looks up a Service either by its name or by its interface type.
 */
using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    public interface IServiceRegistry
    {
        Service getService(string serviceName);

        Service getService(Type serviceIntfName);

    }
}

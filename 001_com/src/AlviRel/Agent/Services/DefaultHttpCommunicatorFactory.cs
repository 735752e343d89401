/*
 * Builds HTTP communicators from the agent's controller configuration, optionally overriding its
 * credentials.
 */
using System;
using AlviRel.Agent.Conf;
using AlviRel.Controller_api.Communication;
using AlviRel.Controller_api.Communication.Http;

namespace AlviRel.Agent.Services
{
  internal class DefaultHttpCommunicatorFactory : IHttpCommunicatorFactory
  {
    private readonly IAgentConfiguration _agentConfiguration;

    public DefaultHttpCommunicatorFactory(IAgentConfiguration agentConfiguration)
    {
      _agentConfiguration = agentConfiguration ?? throw new ArgumentNullException(nameof(agentConfiguration));
    }

    public IHttpCommunicator Create(String userName, String password)
    {
      ControllerConfiguration config = _agentConfiguration.Controller;
      // When either credential is given, a clone is changed so the shared configuration keeps its
      // own username and password; a null argument leaves that field as configured, and with both
      // null the shared configuration is used directly.
      if (userName != null || password != null)
      {
        config = config.Clone();
        if (userName != null) config.Username = userName;
        if (password != null) config.Password = password;
      }
      return config.CreateHttpCommunicator();
    }
  }
}

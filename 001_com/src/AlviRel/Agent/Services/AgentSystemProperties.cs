/*
 * Exposes system properties through an indexer that looks up each key via SystemUtils.getProperty.
 */
using com.alvirel.ee.util.system;

namespace AlviRel.Agent.Services
{
  internal class AgentSystemProperties : ISystemProperties
  {
    public string this[string key] => com.alvirel.ee.util.system.SystemUtils.getProperty(key);
  }
}

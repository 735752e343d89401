/*
 * Read-only lookup of system property values by string key.
 */
using AlviRel.Common.Utilities;

namespace AlviRel.Agent.Services
{
    public interface ISystemProperties
    {
        string this[string key] { get; }
    }
}

namespace AlviRel.Agent.Services
{
    /// <summary>
    /// Marks the components that IAgentServiceManager hands out by their interface type.
    /// </summary>
    public interface IAgentComponent
    {
    }
}

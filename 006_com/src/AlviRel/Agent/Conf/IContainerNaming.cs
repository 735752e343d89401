/*
 * Contract for supplying a container identifier in full and short form.
 */
namespace AlviRel.Agent.Conf
{
    internal interface IContainerNaming
    {
        string GetShortContainerId();
        string GetContainerId();
    }
}

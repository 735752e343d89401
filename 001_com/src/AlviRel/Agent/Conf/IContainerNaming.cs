/*
 * Internal contract that returns a container identifier in both short and full form.
 */
namespace AlviRel.Agent.Conf
{
    internal interface IContainerNaming
    {
        string GetShortContainerId();
        string GetContainerId();
    }
}

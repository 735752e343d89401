// Stand-in for INetworkRequestCallback of the AlviRel Android agent's Java binding.
namespace AlviRel.Agent.Droid.Binding;

public interface INetworkRequestCallback
{
    bool OnNetworkRequest(IHttpRequestTracker tracker);
}

using System.Net;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.Orleans {
  internal class SiloAddressReflector {
    private const string EndpointName = "Endpoint";
    private static DynamicMethodUtils.SafeGetterDelegate<IPEndPoint, object> _getEndpoint;
    private object siloAddress;

    public IPEndPoint Endpoint {
      get {
        DynamicMethodUtils.InitOnceGetterDelegate<IPEndPoint, object>(ref _getEndpoint, siloAddress, EndpointName);
        return _getEndpoint.Call(siloAddress);
      }
    }
    
    public SiloAddressReflector(object siloAddress) {
      this.siloAddress = siloAddress;
    }

    public string ToEndpointString() {
      // Reads the Endpoint property twice, once for the address and once for the port.
      return $"{Endpoint.Address}:{Endpoint.Port}";
    }
  }

}

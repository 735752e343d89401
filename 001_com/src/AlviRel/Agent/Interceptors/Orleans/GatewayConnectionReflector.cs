/*
 * Wraps an Orleans gateway connection object and exposes its Silo property as a
 * SiloAddressReflector. The property is read through a static getter delegate that is set up from
 * the first connection object seen and reused for later ones. A null property gives a null
 * reflector.
 */
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors.Orleans {
  internal class GatewayConnectionReflector {
    private const string TargetSiloProperty = "Silo";
    private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getTargetSiloAddress;

    private static SiloAddressReflector getTargetSiloAddress(object gatewayConnection) {
      DynamicMethodUtils.InitOnceGetterDelegate(ref _getTargetSiloAddress, gatewayConnection, TargetSiloProperty);
      var result = _getTargetSiloAddress.Call(gatewayConnection);
      return result == null ? null : new SiloAddressReflector(result);
    }

    private object gatewayConnection;

    public SiloAddressReflector Silo => getTargetSiloAddress(gatewayConnection);

    public GatewayConnectionReflector(object gatewayConnection) {
      this.gatewayConnection = gatewayConnection;
    }
  }
}

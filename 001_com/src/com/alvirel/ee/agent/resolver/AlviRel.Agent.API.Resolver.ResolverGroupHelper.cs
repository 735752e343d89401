/*
 * Runs a resolver group in two passes. In the first pass, each resolver that implements at least
 * one of five resolver interfaces is run and then cleaned up, in list order. In the second pass,
 * every resolver, including any skipped in the first pass, is passed to updatePartialResults.
 */
namespace com.alvirel.ee.agent.resolver {
	internal class ResolverGroupHelper {

		internal static void executeResolvers(ResolverGroup resolverGroup) {
			foreach (IResolver resolver in resolverGroup.resolvers) {
				if (resolver is IControllerInfoResolver || resolver is IAgentAccountInfoResolver || resolver is IAgentRegistrationInfoResolver || resolver is IHostIdentifierResolver || resolver is IIPAddressResolver) {
					resolver.run();
					resolver.cleanUpAfterRun();
				}
			}
			
			// Begins only after every eligible resolver has finished run and cleanup, so partial
			// results are collected from completed resolvers.
			foreach (IResolver resolver in resolverGroup.resolvers) {
				resolverGroup.updatePartialResults(resolver);
			}
		}
		
	}

}

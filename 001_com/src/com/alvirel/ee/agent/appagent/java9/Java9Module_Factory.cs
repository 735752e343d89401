/*
 * Hands out a new, parameterless Java9Module on every Get call; the static create method returns a
 * fresh factory instance.
 */
using System.Runtime.CompilerServices;


namespace com.alvirel.ee.agent.appagent.java9
{
	using IServiceProvider = AlviRel.Common.IServiceProvider<Java9Module>;
	using dagger.@internal;

	public sealed class Java9Module_Factory : Factory<Java9Module>, IServiceProvider
	{
		public Java9Module_Factory()
		{
		}

		public Java9Module Get()
		{
			return new Java9Module();
		}

		public static Factory<Java9Module> create()
		{
			return new Java9Module_Factory();
		}
	}
}

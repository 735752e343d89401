/*
 * Holds custom exit-point definitions in a dictionary keyed by long; the static yo helpers supply
 * its XML node map through j and receive it back through k.
 */
namespace AlviRel.Coordinator.InstrumentationConfiguration
{
	using System.Collections.Generic;
	using System.Xml;


	internal partial class yc : yy
	{
		public static yc Instance => AlviRel.Coordinator.MachineAgent.hb.e.c.p;

		public yc(ya yaVar)
			: base(yaVar)
		{
			// Starts empty, so h is never null before anything fills it.
			this.r = new Dictionary<long, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition>();
		}

		internal bool w_ => this.e;

		internal Dictionary<long, com.alvirel.ee.controller.api.dto.CustomExitPointDefinition> h => this.r;

		private static com.alvirel.util.org.apache.log4j.dd Logger => v ?? (v = com.alvirel.util.org.apache.log4j.dd.rr(com.alvirel.ee.agent.util.log4j.LogContext.BCI_SERVICE + AlviRel.Utils.Wrappers.br.s(8, 0, 11, 1011691192)));

		public override Dictionary<string, Dictionary<string, XmlNode>> j() => yo.n();

		public override void k()
		{
			yo.l(this.c);
		}
	}
}

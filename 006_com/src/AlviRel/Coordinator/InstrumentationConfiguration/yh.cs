/*
 * Turns XML nodes into custom logger definitions, grouped under the same string keys as the node
 * map u. Each call to x rebuilds the whole grouping from u, while v and b pass the node map
 * between this class and the static yo helpers.
 */
namespace AlviRel.Coordinator.InstrumentationConfiguration
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using System.Xml.XPath;

	internal partial class yh : yi
	{
		private static com.alvirel.util.org.apache.log4j.dd Logger => yh.l != null ? yh.l : yh.l = com.alvirel.util.org.apache.log4j.dd.rr(com.alvirel.ee.agent.util.log4j.LogContext.BCI_SERVICE + com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(12L, 7, 543357440));

		internal Dictionary<string, com.alvirel.ee.controller.api.dto.CustomLoggerDefinition[]> g => this.o.azm;

		public static yh Instance => AlviRel.Coordinator.MachineAgent.hb.e.c.v;

		public yh(ya yaVar)
			: base(yaVar)
		{
			this.o = new com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.XMLJavaBindingConfig.j();
			this.o.azm = new Dictionary<string, com.alvirel.ee.controller.api.dto.CustomLoggerDefinition[]>();
		}

		public override void x()
		{
			try
			{
				// Cleared first so that keys no longer in u drop out instead of keeping stale
				// arrays.
				this.o.azm.Clear();

				foreach (KeyValuePair<string, XmlNode> kvp in this.u)
				{
					string key = kvp.Key;
					IXPathNavigable xmlDoc = kvp.Value;
					XmlNodeList lNodes = ((XmlNode)xmlDoc).SelectNodes(string.Format(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.yi.l(null, 1289254616, '¸', 5), com.alvirel.ee.transactiondefinition.config.xml.wl.hp, com.alvirel.ee.transactiondefinition.config.xml.wl.hk));

					// A result that is not a list ends the whole pass, so keys not yet visited get
					// no entry.
					if (!(lNodes is XmlNodeList))
						return;

					this.o.azm[key] = new com.alvirel.ee.controller.api.dto.CustomLoggerDefinition[((XmlNodeList)lNodes).Count];
					for (int index = 0; index < ((XmlNodeList)lNodes).Count; ++index)
					{
						com.alvirel.ee.controller.api.dto.RalbevelSerializable entity = yl.y(((XmlNodeList)lNodes)[index]);
						// A node that converts to some other type throws here; the catch below
						// logs it and keeps whatever keys were already filled.
						this.o.azm[key][index] = (com.alvirel.ee.controller.api.dto.CustomLoggerDefinition)entity;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.warn(com.alvirel.ee.transactiondefinition.config.xml.http.servlet.we.o(737612735, 3, 13) + ex);
			}
		}

		public override Dictionary<string, XmlNode> v() => yo.g();

		public override void b()
		{
			yo.i(this.u);
		}
	}
}

/*
 * Holds generatePropertyChangeEvents, which returns null whatever source and config maps it
 * receives, so callers get no event collection.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System.Collections.Generic;

	using PropertyChangeEvent = AlviRel.Utils.Wrappers.PropertyChangeEvent;

	using Map = AlviRel.Utils.Collections.Map<string, object>;

	internal class AuditHelper
	{
		public static ICollection<PropertyChangeEvent> generatePropertyChangeEvents(object source, Map oldConfigs, Map newConfigs)
		{
			return null;
		}
	}
}

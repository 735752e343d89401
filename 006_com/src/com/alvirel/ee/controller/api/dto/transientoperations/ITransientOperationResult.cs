/*
 * Marker interface for transient-operation result types, with no members.
 */
namespace com.alvirel.ee.controller.api.dto.transientoperations
{
	public interface ITransientOperationResult : RalbevelSerializable
	{
	}
}

/*
 * Defines an internal, serializable contract that exposes an entity's numeric id and type.
 */
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.constants;
namespace com.alvirel.ee.controller.api.dto
{
    internal interface IEntityDefinition : Serializable
    {
        long getEntityId();

        /// <summary>
        /// The type is nullable, so callers have to handle a missing type before they use its
        /// value.
        /// </summary>
        EntityType? getEntityType();
    }

}

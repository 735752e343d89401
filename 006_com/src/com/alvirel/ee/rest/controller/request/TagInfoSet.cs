/*
 * Serializable wrapper around a single ADHashSet of TagInfo values.
 */
using System;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.tag;

namespace com.alvirel.ee.rest.controller.request
{
    public class TagInfoSet : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
    {
        private const long serialVersionUID = 1L;
        private ADHashSet<TagInfo> tags;

        /// <summary>
        /// Starts with an empty set, so getTags is non-null until null is passed in; the other
        /// constructor and setTags store whatever reference they receive.
        /// </summary>
        public TagInfoSet()
        {
            tags = new ADHashSet<TagInfo>();
        }

        public TagInfoSet(ADHashSet<TagInfo> tags)
        {
            this.tags = tags;
        }

        public virtual ADHashSet<TagInfo> getTags()
        {
            return tags;
        }

        public virtual void setTags(ADHashSet<TagInfo> tags)
        {
            this.tags = tags;
        }
    }
}

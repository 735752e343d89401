/*
 * Holds a tag's numeric id, key and value, which this class only assigns through the
 * three-argument constructor because it has no accessors.
 */
using System;

namespace com.alvirel.ee.controller.api.dto.tag
{

    using Serializable = AlviRel.Utils.Wrappers.Serializable;

    public class TagInfo : RalbevelSerializable, Serializable
	{
        private const long serialVersionUID = 1L;
		private long id;
		private string key;
		private string value;

		public TagInfo()
		{
		}

		public TagInfo(long id, string key, string value)
		{
			this.id = id;
			this.key = key;
			this.value = value;
		}
    }
}

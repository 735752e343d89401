/*
 * Holds the settings of an HTTP request data gatherer as a protobuf-net message: base gatherer
 * settings in parent, a list of request parameters, lists of cookie names, session keys and
 * headers, three on/off flags, and a user principal expression string. Each optional scalar keeps
 * a nullable or null backing field. An unset value reads as false or as an empty string but can
 * still be told apart from an explicit one through its Specified property. The ShouldSerialize and
 * Reset methods read and clear that same state, so only explicitly set values reach the wire.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace com.ralbevel.ee.dto.pb
{
	[Serializable]
	[global::ProtoBuf.ProtoContract(Name="HTTPRequestDataGathererConfig")]
	internal class HTTPRequestDataGathererConfig : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// This stays null unless assigned, and a null parent is not written.
		/// </summary>
		private ADataGathererConfig _parent;

		/// <summary>
		/// The four list fields are created with the object and exposed without setters, so they
		/// are never null and deserialization appends to them. An empty list writes nothing.
		/// </summary>
		private readonly List<HTTPRequestParameter> _requestParameters = new List<HTTPRequestParameter>();
		/// <summary>
		/// Null means the flag was never set. The getter then returns false, the same as an
		/// explicit false, so only GatherURLSpecified separates the two.
		/// </summary>
		private bool? _gatherURL;

		private bool? _gatherSessionId;

		private readonly List<string> _cookieNames = new List<string>();
		private readonly List<string> _sessionKeys = new List<string>();

		private readonly List<string> _headers = new List<string>();
		private bool? _gatherUserPrincipal;

		private string _userPrincipalEvalExpression;

		
		private global::ProtoBuf.IExtension extensionObject;

		public HTTPRequestDataGathererConfig()
		{
		}

		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="parent", DataFormat=global::ProtoBuf.DataFormat.Default), DefaultValue((string) null)]
		public ADataGathererConfig parent
		{
			get
			{
				return this._parent;
			}
			set
			{
				this._parent = value;
			}
		}


		[global::ProtoBuf.ProtoMember(2, Name="requestParameters", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public List<HTTPRequestParameter> requestParameters
		{
			get
			{
				return this._requestParameters;
			}
		}

		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="gatherURL", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public bool GatherURL
		{
			get
			{
				bool? gatherURL = this._gatherURL;
				if (!gatherURL.HasValue)
				{
					return false;
				}
				return gatherURL.GetValueOrDefault();
			}
			set
			{
				// Any assignment, even false, marks the flag as specified and makes it serialize.
				this._gatherURL = new bool?(value);
			}
		}

		[global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
		public bool GatherURLSpecified
		{
			get
			{
				return this._gatherURL.HasValue;
			}
			set
			{
				// Turning this on for an unset flag stores false explicitly; turning it off
				// discards whatever value was held.
				bool? gatherURL;
				if (!value)
				{
					gatherURL = null;
				}
				else
				{
					gatherURL = new bool?(this.GatherURL);
				}
				this._gatherURL = gatherURL;
			}
		}
		/// <summary>
		/// These are the serialization hooks: the flag is written only while specified, and Reset
		/// returns it to the unset state.
		/// </summary>
		private bool ShouldSerializeGatherURL()
		{
			return this.GatherURLSpecified;
		}
		private void ResetGatherURL()
		{
			this.GatherURLSpecified = false;
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="gatherSessionId", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public bool GatherSessionId
		{
			get
			{
				// This follows the same rule as GatherURL: unset reads as false.
				bool? gatherSessionId = this._gatherSessionId;
				if (!gatherSessionId.HasValue)
				{
					return false;
				}
				return gatherSessionId.GetValueOrDefault();
			}
			set
			{
				this._gatherSessionId = new bool?(value);
			}
		}
		[global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
		public bool GatherSessionIdSpecified
		{
			get
			{
				return this._gatherSessionId.HasValue;
			}
			set
			{
				bool? gatherSessionId;
				if (!value)
				{
					gatherSessionId = null;
				}
				else
				{
					// For an unset id, this branch stores an explicit false.
					gatherSessionId = new bool?(this.GatherSessionId);
				}
				this._gatherSessionId = gatherSessionId;
			}
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="gatherUserPrincipal", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public bool GatherUserPrincipal
		{
			get
			{
				// Unset reads as false here too, so check GatherUserPrincipalSpecified to know
				// whether a false was actually sent.
				bool? gatherUserPrincipal = this._gatherUserPrincipal;
				if (!gatherUserPrincipal.HasValue)
				{
					return false;
				}
				return gatherUserPrincipal.GetValueOrDefault();
			}
			set
			{
				this._gatherUserPrincipal = new bool?(value);
			}
		}
		[global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
		public bool GatherUserPrincipalSpecified
		{
			get
			{
				return this._gatherUserPrincipal.HasValue;
			}
			set
			{
				bool? gatherUserPrincipal;
				if (!value)
				{
					gatherUserPrincipal = null;
				}
				else
				{
					gatherUserPrincipal = new bool?(this.GatherUserPrincipal);
				}
				this._gatherUserPrincipal = gatherUserPrincipal;
			}
		}
		private bool ShouldSerializeGatherUserPrincipal()
		{
			return this.GatherUserPrincipalSpecified;
		}
		private void ResetGatherUserPrincipal()
		{
			this.GatherUserPrincipalSpecified = false;
		}
		[global::ProtoBuf.ProtoMember(6, Name="cookieNames", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public List<string> cookieNames
		{
			get
			{
				return this._cookieNames;
			}
		}

		[global::ProtoBuf.ProtoMember(7, Name="sessionKeys", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public List<string> sessionKeys
		{
			get
			{
				return this._sessionKeys;
			}
		}

		[global::ProtoBuf.ProtoMember(8, Name="headers", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public List<string> headers
		{
			get
			{
				return this._headers;
			}
		}

		/// <summary>
		/// Unset reads as an empty string. Assigning null returns the field to unset, while
		/// assigning an empty string makes it specified and written.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name="userPrincipalEvalExpression", DataFormat=global::ProtoBuf.DataFormat.Default)]
		public string UserPrincipalEvalExpression
		{
			get
			{
				return this._userPrincipalEvalExpression ?? "";
			}
			set
			{
				this._userPrincipalEvalExpression = value;
			}
		}
		/// <summary>
		/// This property is read-only. The value changes only by assigning the string or through
		/// ResetUserPrincipalEvalExpression, which writes the backing field directly.
		/// </summary>
		[global::System.ComponentModel.Browsable(false), global::System.Xml.Serialization.XmlIgnore]
		public bool UserPrincipalEvalExpressionSpecified
		{
			get
			{
				return this._userPrincipalEvalExpression != null;
			}
		}
		private bool ShouldSerializeUserPrincipalEvalExpression()
		{
			return this.UserPrincipalEvalExpressionSpecified;
		}
		private void ResetUserPrincipalEvalExpression()
		{
			this._userPrincipalEvalExpression = null;
		}
		/// <summary>
		/// This lets protobuf-net keep fields it does not recognise. The store is created only when
		/// createIfMissing is true and none exists yet.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return global::ProtoBuf.Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}

/*
 * Defines a protobuf-net message describing an application: a scoped parent object, a description,
 * template and running flags, the time it has been running since, ids for its deploy and undeploy
 * workflows, a visualization and environment name/value pairs. Every optional scalar keeps a
 * nullable backing field and a getter that falls back to "" or the type default. Each also has a
 * Specified flag and ShouldSerialize/Reset hooks, so serializers write only the fields that were
 * actually assigned. The environment list is created with the object and never replaced.
 * Unrecognized wire fields are held in an extension object for round-tripping.
 */
using System;
using System.Collections.Generic;
using global::ProtoBuf;
using global::alvirel.pb.Common;
using global::System.ComponentModel;
using global::System.Xml.Serialization;
namespace com.ralbevel.ee.dto.pb
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name="Application")]
	internal class Application : global::ProtoBuf.IExtensible
	{
		
		/// <summary>
		/// Nested parent message at field 1; unlike the scalars it needs no presence flag, since
		/// null already means absent.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name="parent", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public AScopedConfigObject parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name="description", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string description
		{
			get
			{
				return _description ?? "";
			}
			set
			{
				_description = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool descriptionSpecified
		{
			get
			{
				return _description != null;
			}
			set
			{
				if (value == (_description == null))
				{
					// Runs only on a state change: enabling presence on an unset description
					// stores "", and disabling it on a set one stores null so it is no longer
					// written.
					_description = value ? this.description : null;
				}
			}
		}
		private bool ShouldSerializedescription()
		{
			return descriptionSpecified;
		}
		private void Resetdescription()
		{
			descriptionSpecified = false;
		}
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name="template", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool template
		{
			get
			{
				// Returns false while unset, so a false result may mean either a non-template or a
				// value never assigned; templateSpecified separates the two.
				return _template ?? default(bool);
			}
			set
			{
				_template = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool templateSpecified
		{
			get
			{
				return _template != null;
			}
			set
			{
				// Example: with _template null, setting true takes the branch and stores false,
				// the getter's default, as a present value; a second true finds the field present
				// and leaves it alone.
				if (value == (_template == null))
				{
					_template = value ? this.template : (bool?)null;
				}
			}
		}
		private bool ShouldSerializetemplate()
		{
			return templateSpecified;
		}
		private void Resettemplate()
		{
			templateSpecified = false;
		}
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name="running", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool running
		{
			get
			{
				// Same fallback as template: false here does not show whether the running flag was
				// ever sent.
				return _running ?? default(bool);
			}
			set
			{
				_running = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool runningSpecified
		{
			get
			{
				return _running != null;
			}
			set
			{
				if (value == (_running == null))
				{
					_running = value ? this.running : (bool?)null;
				}
			}
		}
		private bool ShouldSerializerunning()
		{
			return runningSpecified;
		}
		private void Resetrunning()
		{
			runningSpecified = false;
		}
		
		/// <summary>
		/// Stored as ZigZag like the other long fields here, so a negative value stays compact; 0
		/// is also what the getter reports when unset.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name="runningSince", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
		public long runningSince
		{
			get
			{
				return _runningSince ?? default(long);
			}
			set
			{
				_runningSince = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool runningSinceSpecified
		{
			get
			{
				return _runningSince != null;
			}
			set
			{
				if (value == (_runningSince == null))
				{
					// Turning presence on stores 0 from the getter; turning it off restores null
					// so ShouldSerializerunningSince returns false.
					_runningSince = value ? this.runningSince : (long?)null;
				}
			}
		}
		private bool ShouldSerializerunningSince()
		{
			return runningSinceSpecified;
		}
		private void ResetrunningSince()
		{
			runningSinceSpecified = false;
		}
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name="deployWorkflowId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
		public long deployWorkflowId
		{
			get
			{
				return _deployWorkflowId ?? default(long);
			}
			set
			{
				_deployWorkflowId = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool deployWorkflowIdSpecified
		{
			get
			{
				return _deployWorkflowId != null;
			}
			set
			{
				if (value == (_deployWorkflowId == null))
				{
					_deployWorkflowId = value ? this.deployWorkflowId : (long?)null;
				}
			}
		}
		private bool ShouldSerializedeployWorkflowId()
		{
			return deployWorkflowIdSpecified;
		}
		private void ResetdeployWorkflowId()
		{
			deployWorkflowIdSpecified = false;
		}
		
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name="undeployWorkflowId", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
		public long undeployWorkflowId
		{
			get
			{
				return _undeployWorkflowId ?? default(long);
			}
			set
			{
				_undeployWorkflowId = value;
			}
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool undeployWorkflowIdSpecified
		{
			get
			{
				return _undeployWorkflowId != null;
			}
			set
			{
				if (value == (_undeployWorkflowId == null))
				{
					_undeployWorkflowId = value ? this.undeployWorkflowId : (long?)null;
				}
			}
		}
		private bool ShouldSerializeundeployWorkflowId()
		{
			return undeployWorkflowIdSpecified;
		}
		private void ResetundeployWorkflowId()
		{
			undeployWorkflowIdSpecified = false;
		}
		
		/// <summary>
		/// Nested message at field 8; null leaves it off the wire and a message without it reads
		/// back as null.
		/// </summary>
		[global::System.ComponentModel.DefaultValue(null)]
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name="visualization", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public ApplicationVisualization visualization
		{
			get
			{
				return _visualization;
			}
			set
			{
				_visualization = value;
			}
		}
		
		/// <summary>
		/// Repeated field without a setter; merging a second message into the same instance appends
		/// its entries to this list rather than replacing them.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, Name="environmentProperties", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<global::alvirel.pb.Common.NameValuePair> environmentProperties
		{
			get
			{
				return _environmentProperties;
			}
		}
		private AScopedConfigObject _parent;
		private string _description;
		private bool? _template;
		private bool? _running;
		private long? _runningSince;
		private long? _deployWorkflowId;
		private long? _undeployWorkflowId;
		private ApplicationVisualization _visualization;
		/// <summary>
		/// Created at construction so environmentProperties is never null, even when no entries
		/// were read.
		/// </summary>
		private readonly List<NameValuePair> _environmentProperties = new List<NameValuePair>();
		/// <summary>
		/// Holds unknown wire fields, created on demand by GetExtensionObject, so a message from a
		/// newer contract keeps them when written back.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}

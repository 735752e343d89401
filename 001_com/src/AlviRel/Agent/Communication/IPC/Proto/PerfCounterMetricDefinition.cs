/*
 * Describes one performance counter by category, counter name, optional report name, process id
 * and a single-read flag, and serves both as a protobuf-net message and as a value key. The
 * convenience constructors chain down to the one that sets the four core fields, taking pid from
 * the current process when it is not given. Equals and GetHashCode use the same five fields, so
 * equal definitions hash alike and can key a dictionary or set.
 */
namespace AlviRel.Agent.Communication.IPC.proto
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Text;
	using ProtoBuf;

	[Serializable, ProtoContract(Name="PerfCounterMetricDefinition")]
	internal class PerfCounterMetricDefinition : IExtensible
	{
		private int _pid;
		private bool _single_read;
		private IExtension extensionObject;
		private string _category = "";
		private string _name = "";
		private string _report_name = "";

		public PerfCounterMetricDefinition()
		{
		}

		[DefaultValue(""), ProtoMember(1, IsRequired=false, Name="category", DataFormat=DataFormat.Default)]
		public string category
		{
			get
			{
				return this._category;
			}
			set
			{
				this._category = value;
			}
		}

		[ProtoMember(2, IsRequired=false, Name="name", DataFormat=DataFormat.Default), DefaultValue("")]
		public string name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		[DefaultValue(""), ProtoMember(3, IsRequired=false, Name="report_name", DataFormat=DataFormat.Default)]
		public string report_name
		{
			get
			{
				return this._report_name;
			}
			set
			{
				this._report_name = value;
			}
		}

		[ProtoMember(4, IsRequired=false, Name="pid", DataFormat=DataFormat.ZigZag), DefaultValue(0)]
		public int pid
		{
			get
			{
				return this._pid;
			}
			set
			{
				this._pid = value;
			}
		}

		[ProtoMember(5, IsRequired=false, Name="single_read", DataFormat=DataFormat.Default), DefaultValue(false)]
		public bool single_read
		{
			get
			{
				return this._single_read;
			}
			set
			{
				this._single_read = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}

		/// <summary>
		/// Sets the four core fields through their properties; report_name keeps the empty string
		/// from its field initializer.
		/// </summary>
		public PerfCounterMetricDefinition(string category, string name, int pid, bool singleRead) : base()
		{
			this.category = category;
			this.name = name;
			this.pid = pid;
			this.single_read = singleRead;
		}

		/// <summary>
		/// Fills pid with the id of the running process, so a definition built this way targets the
		/// caller's own process.
		/// </summary>
		public PerfCounterMetricDefinition(string category, string name, bool singleRead) : this(category, name, Process.GetCurrentProcess().Id, singleRead)
		{
		}

		/// <summary>
		/// Runs the three-argument chain first, then overwrites the empty report_name.
		/// </summary>
		public PerfCounterMetricDefinition(string category, string name, string report_name, bool singleRead) : this(category, name, singleRead)
		{
			this.report_name = report_name;
		}

		/// <summary>
		/// Name used to report the counter: report_name when it is non-empty, otherwise a string
		/// built from category and name. For example, category "Memory" and name "Available Bytes"
		/// give "CategoryName=Memory,CounterName=Available Bytes".
		/// </summary>
		public string Identifier
		{
			get
			{
				if (!string.IsNullOrEmpty(this.report_name))
				{
					return this.report_name;
				}
				StringBuilder builder = new StringBuilder();
				builder.Append("CategoryName=").Append(this.category).Append(",CounterName=").Append(this.name);
				return builder.ToString();
			}
		}

		/// <summary>
		/// True only when category is exactly "Process", compared ordinally and case-sensitively.
		/// </summary>
		public bool IsProcessorTime() => "Process".Equals(this.category);

		/// <summary>
		/// XORs pid with the hashes of the four other fields. A null report_name contributes 0,
		/// while category and name are dereferenced without a null check.
		/// </summary>
		public override int GetHashCode() => ((((this.pid ^ this.category.GetHashCode()) ^ this.name.GetHashCode()) ^ this.single_read.GetHashCode()) ^ ((this.report_name == null) ? 0 : this.report_name.GetHashCode()));

		/// <summary>
		/// Checks the cheap pid and flag before the strings. report_name is compared exactly, so
		/// null and an empty string count as different, and two definitions that differ only in
		/// report name are unequal.
		/// </summary>
		public override bool Equals(object obj)
		{
			PerfCounterMetricDefinition definition = obj as PerfCounterMetricDefinition;
			if ((definition == null) || (this.pid != definition.pid))
			{
				return false;
			}
			if (!this.single_read.Equals(definition.single_read))
			{
				return false;
			}
			if (!this.category.Equals(definition.category))
			{
				return false;
			}
			if (!this.name.Equals(definition.name))
			{
				return false;
			}
			if (this.report_name == null)
			{
				return (definition.report_name == null);
			}
			return this.report_name.Equals(definition.report_name);
		}

		public override string ToString() => ("PerfCounterMetricDefinition [category=" + this.category + ",name=" + this.name + ",report_name=" + this.report_name + ",pid=" + this.pid);
	}
}

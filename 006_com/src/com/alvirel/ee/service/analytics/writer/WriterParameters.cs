/*
 * Fixed settings for an analytics writer: a buffer pool limit, a thread-local char buffer length,
 * a limit on unflushed queued inputs, and an input poll interval. Builder.start reads the first
 * three from SystemProperties by key, falling back to the defaults, and sets the poll interval to
 * 10000 ms. Chained setters then adjust the values, and end copies them into a new
 * WriterParameters. Values are parsed with Convert.ToInt32, so a non-numeric property makes start
 * throw FormatException, and an out-of-range number makes it throw OverflowException.
 */
using System;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.service.analytics.writer
{
	public class WriterParameters
	{
		/// <summary>
		/// 1024 × 1024.
		/// </summary>
		internal const int BYTES_PER_MEGABYTE = 1048576;

		public const int DEFAULT_SIZE_BUFFER_BYTES = 4096;
		public const int DEFAULT_MAX_POOLED_BUFFERS = 65536;
		public const int DEFAULT_MAX_TLS_STRINGBUILDER_LENGTH = 65536;
		public const int DEFAULT_MAX_UNFLUSHED_INPUTS_IN_QUEUE = 128;
		/// <summary>
		/// 10000 ms is 10 seconds. No property key exists for it, so only setInputPollMillis
		/// changes it.
		/// </summary>
		public const int DEFAULT_INPUT_POLL_MILLIS = 10000;

		public static readonly string PROP_MAX_POOLED_BUFFERS = "max-pooled-buffers";
		public static readonly string PROP_MAX_TLS_CHAR_BUFFER_LENGTH = "max-tls-char-buffer-length";
		public static readonly string PROP_MAX_UNFLUSHED_QUEUE_LENGTH = "max-unflushed-queue-length";

		/// <summary>
		/// These fields are set only by the constructor and the class has no setters, so an
		/// instance never changes after it is built.
		/// </summary>
		internal readonly int maxPooledBuffers;
		internal readonly int maxTlsCharBufferLength;
		internal readonly int maxUnflushedInputsInQ;
		internal readonly long inputPollMillis;

		public WriterParameters(int maxPooledBuffers, int maxTlsCharBufferLength, int maxUnflushedInputsInQ, long inputPollMillis)
		{
			this.maxPooledBuffers = maxPooledBuffers;
			this.maxTlsCharBufferLength = maxTlsCharBufferLength;
			this.maxUnflushedInputsInQ = maxUnflushedInputsInQ;
			this.inputPollMillis = inputPollMillis;
		}

		public virtual int getMaxPooledBuffers()
		{
			return this.maxPooledBuffers;
		}

		public virtual int getMaxTlsCharBufferLength()
		{
			return this.maxTlsCharBufferLength;
		}

		public virtual int getMaxUnflushedInputsInQ()
		{
			return this.maxUnflushedInputsInQ;
		}

		public virtual long getInputPollMillis()
		{
			return this.inputPollMillis;
		}

		public override string ToString()
		{
			// Each value is printed before its label, and each label is followed by the property
			// key. With the defaults this gives
			// "65536WriterParameters{maxPooledBuffers=max-pooled-buffers,
			// 65536maxTlsCharBufferLength=max-tls-char-buffer-length,
			// 128maxUnflushedInputsInQ=max-unflushed-queue-length, 10000".
			return this.maxPooledBuffers + "WriterParameters{maxPooledBuffers=" + PROP_MAX_POOLED_BUFFERS + ", " + this.maxTlsCharBufferLength + "maxTlsCharBufferLength=" + PROP_MAX_TLS_CHAR_BUFFER_LENGTH + ", " + this.maxUnflushedInputsInQ + "maxUnflushedInputsInQ=" + PROP_MAX_UNFLUSHED_QUEUE_LENGTH + ", " + this.inputPollMillis;
		}

		public class Builder
		{
			internal int maxPooledBuffers;
			internal int maxTlsCharBufferLength;
			internal int maxUnflushedInputsInQ;
			internal long inputPollMillis;

			internal static int readMaxPooledBuffers()
			{
				// The default is passed as a string so that a missing and a present property take
				// the same parse path. For example, with the property absent this parses "65536"
				// into 65536.
				string content = SystemProperties.getProperty(PROP_MAX_POOLED_BUFFERS, Convert.ToString(DEFAULT_MAX_POOLED_BUFFERS));
				return Convert.ToInt32(content);
			}

			internal static int readMaxTlsCharBufferLength()
			{
				string content = SystemProperties.getProperty(PROP_MAX_TLS_CHAR_BUFFER_LENGTH, Convert.ToString(DEFAULT_MAX_TLS_STRINGBUILDER_LENGTH));
				return Convert.ToInt32(content);
			}

			internal static int readMaxUnflushedInputsInQ()
			{
				return Convert.ToInt32(SystemProperties.getProperty(PROP_MAX_UNFLUSHED_QUEUE_LENGTH, Convert.ToString(DEFAULT_MAX_UNFLUSHED_INPUTS_IN_QUEUE)) as string);
			}

			public static WriterParameters.Builder start()
			{
				return new WriterParameters.Builder();
			}

			/// <summary>
			/// The constructor is private, so start is the only way to get a builder. The
			/// properties are read again on each start, so later changes to them show up in
			/// builders created afterwards.
			/// </summary>
			private Builder()
			{
				this.maxPooledBuffers = Builder.readMaxPooledBuffers();
				this.maxTlsCharBufferLength = Builder.readMaxTlsCharBufferLength();
				this.maxUnflushedInputsInQ = Builder.readMaxUnflushedInputsInQ();
				// The poll interval is not read from a property, unlike the other three values.
				this.inputPollMillis = DEFAULT_INPUT_POLL_MILLIS;
			}

			public virtual int getMaxPooledBuffers()
			{
				return this.maxPooledBuffers;
			}

			/// <summary>
			/// Each setter stores its value as given, with no range check, and returns the builder
			/// for chaining, as in Builder.start().setInputPollMillis(500).end().
			/// </summary>
			public virtual WriterParameters.Builder setMaxPooledBuffers(int maxPooledBuffers)
			{
				this.maxPooledBuffers = maxPooledBuffers;
				return this;
			}

			public virtual int getMaxTlsCharBufferLength()
			{
				return this.maxTlsCharBufferLength;
			}

			public virtual WriterParameters.Builder setMaxTlsCharBufferLength(int maxTlsCharBufferLength)
			{
				this.maxTlsCharBufferLength = maxTlsCharBufferLength;
				return this;
			}

			public virtual int getMaxUnflushedInputsInQ()
			{
				return this.maxUnflushedInputsInQ;
			}

			public virtual WriterParameters.Builder setMaxUnflushedInputsInQ(int maxUnflushedInputsInQ)
			{
				this.maxUnflushedInputsInQ = maxUnflushedInputsInQ;
				return this;
			}

			public virtual long getInputPollMillis()
			{
				return this.inputPollMillis;
			}

			public virtual WriterParameters.Builder setInputPollMillis(long inputPollMillis)
			{
				this.inputPollMillis = inputPollMillis;
				return this;
			}

			/// <summary>
			/// end can be called more than once. Each call returns a new snapshot, and setter calls
			/// made afterwards do not change snapshots already returned.
			/// </summary>
			public virtual WriterParameters end()
			{
				return new WriterParameters(this.maxPooledBuffers, this.maxTlsCharBufferLength, this.maxUnflushedInputsInQ, this.inputPollMillis);
			}
		}
	}
}

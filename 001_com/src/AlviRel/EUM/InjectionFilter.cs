using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using AlviRel.Log;

namespace AlviRel.EUM
{
    /// <summary>
    /// Response filter that writes the EUM script header into an HTML page right after its head
    /// element opens. Output is held back until the head tag has been seen (or the response ends),
    /// then passes through unchanged; the header goes in at most once per response. Nothing is
    /// injected when the page head interceptor has already written the header for the request.
    /// </summary>
    public class InjectionFilter : Stream
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.eum.InjectionFilter");

        private const string InjectionModuleItem = "AlviRel.EUM.InjectionModule";
        private const string Unhooked = "unhook";

        private static readonly Regex HeadTag = new Regex(@"<head(\s[^>]*)?>", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private readonly Stream _output;
        private readonly Encoding _encoding;
        private readonly string _header;
        private readonly string _url;
        private readonly MemoryStream _pending = new MemoryStream();
        private bool _done;

        public InjectionFilter(Stream output, Encoding encoding, string header, string url)
        {
            _output = output;
            _encoding = encoding ?? Encoding.UTF8;
            _header = header;
            _url = url;
        }

        public override bool CanRead => false;

        public override bool CanSeek => false;

        public override bool CanWrite => true;

        public override long Length => throw new NotSupportedException();

        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (_done)
            {
                _output.Write(buffer, offset, count);
                return;
            }

            _pending.Write(buffer, offset, count);
            var text = _encoding.GetString(_pending.GetBuffer(), 0, (int)_pending.Length);
            var match = HeadTag.Match(text);
            if (match.Success)
            {
                // The header goes in at the byte offset where the head tag ends, so the bytes
                // around it are written exactly as received.
                var headEnd = _encoding.GetByteCount(text.Substring(0, match.Index + match.Length));
                WritePending(headEnd, IsUnhooked() ? null : _header);
                Log.Trace($"EUM header injected into the response for {_url}");
            }
        }

        public override void Flush()
        {
            _output.Flush();
        }

        public override void Close()
        {
            if (!_done)
            {
                Log.Trace($"No head element found, EUM header not injected into the response for {_url}");
                WritePending((int)_pending.Length, null);
            }
            _output.Close();
            base.Close();
        }

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        /// <summary>
        /// Writes what was held back, with the header (when given) at the offset, and lets later
        /// writes pass through.
        /// </summary>
        private void WritePending(int offset, string header)
        {
            _done = true;
            var pending = _pending.GetBuffer();
            _output.Write(pending, 0, offset);
            if (!string.IsNullOrEmpty(header))
            {
                var bytes = _encoding.GetBytes(header);
                _output.Write(bytes, 0, bytes.Length);
            }
            _output.Write(pending, offset, (int)_pending.Length - offset);
            _pending.SetLength(0);
        }

        private static bool IsUnhooked()
        {
            return HttpContext.Current?.Items[InjectionModuleItem] as string == Unhooked;
        }
    }
}

namespace AlviRel.Agent.Communication.IPC.Proto
{
    internal sealed partial class ResponseHeader
    {
        /// <summary>
        /// Both fields are set at construction, so each is present and every header serializes to
        /// the same 10 bytes that AIpc reads, zeros included.
        /// </summary>
        partial void OnConstruction()
        {
            Status = 0;
            SizeOfMessage = 0;
        }
    }
}

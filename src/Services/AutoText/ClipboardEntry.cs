namespace TextInflate.Services.AutoText
{
    /// <summary>
    /// One clipboard format with its data and the data's size in bytes.
    /// </summary>
    public class ClipboardEntry
    {
        public uint format;
        public byte[] content;
        public nuint size;

        public ClipboardEntry(uint format, byte[] content)
        {
            this.format = format;
            this.content = content;
            this.size = (nuint)content.Length;
        }
    }
}

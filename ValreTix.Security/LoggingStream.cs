using System;
using System.IO;
using System.Text;


/// <summary>
/// System.IO.Stream that wraps an already existing stream and logs all data read from or written to it.
/// This class implements Stream calling the wrapped functions and returning the wrapped return values.
/// </summary>
internal class LoggingStream : Stream
{
    /// <summary>
    /// Text written at the start of every dump line. When it is null or empty, Read and Write fall
    /// back to the numbered "Association" label.
    /// </summary>
    private string m_label;

    private Stream m_wrappedStream;
    private static int uniqueInstanceID = 0;
    internal int instanceId;

    public LoggingStream(Stream stream)
    {
        m_wrappedStream = stream;
        // Interlocked keeps ids distinct when streams are created on several threads at once. The
        // first instance gets 1.
        instanceId = System.Threading.Interlocked.Increment(ref uniqueInstanceID);
    }

    public int GetInstanceId()
    {
        // A stream built around null reports id 0 instead of its own id.
        if (m_wrappedStream == null)
            return 0;
        return instanceId;
    }

    #region IO.Stream Wrapped members
    public override bool CanRead
    {
        get { return m_wrappedStream.CanRead; }
    }

    public override bool CanSeek
    {
        get { return m_wrappedStream.CanSeek; }
    }


    public override bool CanWrite
    {
        get { return m_wrappedStream.CanWrite; }
    }

    public override void Flush()
    {
        m_wrappedStream.Flush();           
    }

    public override long Length
    {
        get { return m_wrappedStream.Length; }
    }

    public override long Position
    {
        get
        {
            return m_wrappedStream.Position;
        }
        set
        {
            m_wrappedStream.Position = value;
        }
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        int bytesRead = m_wrappedStream.Read(buffer, offset, count);
        // The dump works on its own zero-based array of the bytes read, so the line offsets always
        // start at 0.
        byte[] data = new byte[bytesRead];
        Array.Copy(buffer, offset, data, 0, bytesRead);
        if (string.IsNullOrEmpty(GetLabel()))
            LogBytes("Association (" + GetInstanceId().ToString() + ") IN : ", data, bytesRead);
        else
            LogBytes(GetLabel(), data, bytesRead);
        return bytesRead;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        byte[] data = new byte[count];
        Array.Copy(buffer, offset, data, 0, count);
        if (string.IsNullOrEmpty(GetLabel()))
        {
            LogBytes("Association (" + GetInstanceId().ToString() + ") OUT: ", data, count);
        }
        else
        {
            LogBytes(GetLabel(), data, count);
        }
        // The bytes are logged before they reach the wrapped stream, so the dump is already
        // written if the inner Write throws.
        m_wrappedStream.Write(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return m_wrappedStream.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        m_wrappedStream.SetLength(value);
    }
    #endregion

    /// <summary>
    /// Label written at the start of each logged line on the next Read or Write.
    /// When empty, a default association label is used.
    /// </summary>
    public string GetLabel()
    {
        return m_label;
    }

    public void SetLabel(string label)
    {
        m_label = label;
    }

    /// <summary>
    /// Each line is the header, then up to 16 bytes as two-digit hex with a trailing space, then
    /// the same bytes as ASCII. For example, 20 bytes give one line of 16 and one of 4.
    /// </summary>
    public void LogBytes(string dimsHeaderString, byte[] buffer, int count)
    {
        if (buffer == null || buffer.Length == 0)
            Logger.Log("No Data");

        StringBuilder sb = new StringBuilder();
        StringBuilder content = new StringBuilder();
        sb.EnsureCapacity(64);
        content.EnsureCapacity(64);

        for (int i = 0; i < count; i++)
        {
            // Every 16th byte finishes the current line and starts a new one with the header.
            if ((i % 16) == 0)
            {
                if (i > 0)
                    Logger.Log(sb.ToString() + " " + content.ToString());
                sb.Length = 0;
                sb.Append(dimsHeaderString);
                content.Remove(0, content.Length);
            }
            sb.Append(buffer[i].ToString("X2")).Append(' ');
            content.Append(System.Text.Encoding.ASCII.GetString(buffer, i, 1));
        }
        // Logs the final, possibly short line. When count is 0 this logs just a single space.
        Logger.Log(sb.ToString() + " " + content.ToString());
    }
}

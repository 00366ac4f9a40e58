/*
 * Turns an HTTP response read through a LineReader into a forward-only stream of its body. The
 * first Read parses the status line and headers, then picks a mode from the framing: hex-sized
 * chunks or a Content-Length count. With includeContentType set, a Content-Type line (if the
 * response had one) and a blank line are served first from a pending buffer. Read returns fewer
 * bytes than asked only once the body has ended.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

internal class HttpBodyStream:Stream
{
	private LineReader reader;
	private BodyMode mode;
	private byte[] pending;
	private int pendingLength;
	private int pendingOffset;
	/// <summary>
	/// Bytes left in the current chunk, or in the whole Content-Length body.
	/// </summary>
	private int remaining;
	private bool includeContentType;

	public HttpBodyStream(LineReader reader, bool includeContentType)
	{
		this.reader = reader;
		this.includeContentType = includeContentType;
	}
	
	private void SetPending(byte[] data)
	{
		this.pendingLength = data.Length;
		this.pendingOffset = 0;
		this.pending = data;
	}
	
	/// <summary>
	/// Copies as much pending data as fits, advancing offset and shrinking count for the caller's
	/// loop; copies nothing while pending is unset.
	/// </summary>
	private void CopyPending(byte[] buffer, ref int offset, ref int count)
	{
		int i=Math.Min(count, this.pendingLength - this.pendingOffset);
		if(i>0)
		{
			Array.Copy(this.pending, this.pendingOffset, buffer, offset, i);
			this.pendingOffset+=i;
			offset += i;
			count -= i;
		}
	}
	
	public override int Read(byte[] buffer, int offset, int count)
	{
		int requested = count;
		while(count>0)
		{
			switch(this.mode)
			{
				case BodyMode.Start:
					{
						Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						// The status line is read and discarded; header lines follow up to the
						// empty line, and repeated names are joined with a comma.
						reader.ReadLine();
						string line=reader.ReadLine();
						while(line!="")
						{
							int i=line.IndexOf(':');
							string name=line.Substring(0,i);
							string value=line.Substring(i+1).Trim();
							if(headers.ContainsKey(name))
								headers[name]+=", "+value;
							else
								headers.Add(name, value);
							line=reader.ReadLine();
						}
						if(headers.ContainsKey("Transfer-Encoding") && headers["Transfer-Encoding"]=="chunked")
						{
							this.mode = this.includeContentType ? BodyMode.ReadBuffered : BodyMode.ReadHeaders;
						}
						else
						{
							// Check content-length header
							if(!headers.ContainsKey("Content-Length"))
								throw new Exception("http length unclear");
							remaining=int.Parse(headers["Content-Length"]);
							// With a prefix to serve, ReadChunked only drains the pending bytes
							// and then hands over to ReadContentLength, as ReadBuffered hands over
							// to ReadHeaders.
							this.mode = this.includeContentType ? BodyMode.ReadChunked : BodyMode.ReadContentLength;
						}
						if(this.mode == BodyMode.ReadChunked || this.mode == BodyMode.ReadBuffered)
						{
							string contentType = (headers.ContainsKey("Content-Type") ? "Content-Type: " + headers["Content-Type"] + "\r\n" : "") + "\r\n";
							SetPending(Encoding.ASCII.GetBytes(contentType));
						}
					}
					break;
				case BodyMode.ReadHeaders:
					// Read next chunk, or Close
					CopyPending(buffer, ref offset, ref count);
					if(count<=0)
						break;
					if(remaining>0)
					{
						// Reads raw bytes of the current chunk; when the chunk runs out, the two
						// characters of the CRLF that close the chunk data are skipped.
						int chunkRead=reader.Read(buffer, offset, Math.Min(count, remaining));
						if(chunkRead<=0)
							throw new EndOfStreamException();
						offset+=chunkRead;
						count-=chunkRead;
						remaining-=chunkRead;
						if(remaining==0)
						{
							reader.Read();
							reader.Read();
						}
						break;
					}
					// The chunk size line is hex: for example, 1A gives 26 bytes; a size of zero
					// ends the body.
					int size=int.Parse(reader.ReadLine(), NumberStyles.AllowHexSpecifier);
					if(size<=0)
					{
						this.mode=BodyMode.Closed;
						break;
					}
					remaining=size;
					break;
				case BodyMode.ReadBuffered:
					CopyPending(buffer, ref offset, ref count);
					if(count<=0)
						break;
					this.mode=BodyMode.ReadHeaders;
					break;
				case BodyMode.ReadContentLength:
					// Example: with Content-Length 5, a 10-byte request reads 5 bytes, then this
					// case switches to Closed and Read returns 5.
					if(remaining<=0)
					{
						this.mode=BodyMode.Closed;
						break;
					}
					int num=Math.Min(count, remaining);
					num=reader.Read(buffer, offset, num);
					if(num<=0)
						throw new EndOfStreamException();
					offset+=num;
					count-=num;
					remaining-=num;
					break;
				case BodyMode.ReadChunked:
					CopyPending(buffer, ref offset, ref count);
					if(count<=0)
						break;
					this.mode = BodyMode.ReadContentLength;
					break;
				case BodyMode.Closed:
					// Returns only the bytes delivered in this call; once Closed, every later Read
					// returns 0.
					return requested-count;
			}
		}
		return requested;
	}
	
	public override bool CanRead {
		get { return true; }
	}
	
	public override bool CanSeek {
		get { return false; }
	}
	
	public override bool CanWrite {
		get { return false; }
	}
	
	/// <summary>
	/// Only reading is supported; flushing, length, position, seeking and writing all throw.
	/// </summary>
	public override void Flush()
	{
		throw new NotSupportedException();
	}
	
	public override long Length {
		get { throw new NotSupportedException(); }
	}
	
	public override long Position {
		get {
			throw new NotSupportedException();
		}
		set {
			throw new NotSupportedException();
		}
	}
	
	public override long Seek(long offset, SeekOrigin origin)
	{
		throw new NotSupportedException();
	}
	
	public override void SetLength(long value)
	{
		throw new NotSupportedException();
	}
	
	public override void Write(byte[] buffer, int offset, int count)
	{
		throw new NotSupportedException();
	}

    private enum BodyMode
    {
        Start = 0,
        ReadHeaders = 1,
        ReadBuffered = 2,
        ReadContentLength = 3,
        ReadChunked = 4,
        Finished = 5,
        Closed = 6,
    }
}

/*
 * Extends a binary reader to read text lines ended by CR LF, as in HTTP headers, and to fill a
 * char array with a fixed number of characters.
 */
using System.Text;
using System.IO;

internal class LineReader:BinaryReader
{
    public LineReader(Stream stream) : base(stream) 
    {
    }

    public string ReadLine()
    {
        StringBuilder builder = new StringBuilder();
        char ch = ReadChar();
        while (true)
        {
            char ch2;
            try
            {
                ch2 = ReadChar();
            }
            catch (EndOfStreamException)
            {
                builder.Append(ch);
                return builder.ToString();
            }
            // The CR LF pair is dropped from the result; a lone CR is kept as text. At end of
            // stream, the last character is kept and the line is returned.
            if (ch == '\r' && ch2 == '\n')
                return builder.ToString();
            builder.Append(ch);
            ch = ch2;
        }
    }

    public void ReadCharsInto(char[] buffer, int index, int count)
    {
        int position = index;
        while (position < (index + count))
        {
            buffer[position] = ReadChar();
            position++;
        }
    }
}

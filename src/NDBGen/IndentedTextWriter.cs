/*
 * Wraps the framework's indented writer around a StreamWriter on the given stream, so every Write
 * and WriteLine is forwarded to it with tab indentation. Indent returns a scope that raises the
 * level and lowers it again on dispose. ToString reads back what has been flushed to the stream.
 */
using System.IO;
using System.Text;

namespace NDBGen
{
    /// <summary>
    /// Writes text to a stream, starting each line with one tab per level of indentation.
    /// </summary>
    public class IndentedTextWriter : IIndentedTextWriter
    {
        private readonly Stream stream;
        private readonly System.CodeDom.Compiler.IndentedTextWriter writer;

        public IndentedTextWriter(Stream stream)
        {
            this.stream = stream;
            // Indents one tab per level. The StreamWriter's default encoding is UTF-8 without a
            // byte-order mark, which matches the decoding in ToString.
            this.writer = new System.CodeDom.Compiler.IndentedTextWriter(new StreamWriter(stream), "\t");
        }

        public int Indentation
        {
            get { return this.writer.Indent; }
            set { this.writer.Indent = value; }
        }

        /// <summary>
        /// Use the returned scope in a using block so the level drops back when the block ends,
        /// even on an exception.
        /// </summary>
        public IndentationScope Indent()
        {
            return new IndentationScope(this);
        }

        public void WriteLine() { this.writer.WriteLine(); }
        public void WriteLine(object value) { this.writer.WriteLine(value); }
        public void WriteLine(string value) { this.writer.WriteLine(value); }
        public void WriteLine(string format, params object[] args) { this.writer.WriteLine(format, args); }
        public void Write(object value) { this.writer.Write(value); }
        public void Write(char c) { this.writer.Write(c); }
        public void Write(string value) { this.writer.Write(value); }
        public void Write(string format, params object[] args) { this.writer.Write(format, args); }

        /// <summary>
        /// Gets the text written so far.
        /// </summary>
        public override string ToString()
        {
            // Flushes first so buffered text reaches the stream. It then reads the whole stream
            // from position 0 and restores the position so later writes continue at the end. The
            // stream must be readable and seekable.
            this.writer.Flush();
            var position = this.stream.Position;
            this.stream.Position = 0;
            var bytes = new byte[this.stream.Length];
            this.stream.ReadExactly(bytes);
            this.stream.Position = position;
            return new UTF8Encoding(false).GetString(bytes);
        }

        public void Dispose()
        {
            // Closing the writer also closes the StreamWriter and the given stream.
            this.writer.Close();
        }
    }
}

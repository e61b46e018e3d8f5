using System;

namespace NDBGen
{
    /// <summary>
    /// Adds one level of indentation to a writer until it is disposed.
    /// </summary>
    public sealed class IndentationScope : IDisposable
    {
        private readonly IIndentedTextWriter writer;

        public IndentationScope(IIndentedTextWriter writer)
        {
            this.writer = writer;
            this.writer.Indentation++;
        }

        public void Dispose()
        {
            this.writer.Indentation--;
        }
    }
}

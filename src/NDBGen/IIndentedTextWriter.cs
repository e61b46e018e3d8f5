/*
 * A disposable text writer with a settable indentation level. Indent returns an IndentationScope,
 * and the format overloads take a format string with arguments.
 */
using System;

namespace NDBGen
{
    public interface IIndentedTextWriter : IDisposable
    {
        void WriteLine();
        void WriteLine(object value);
        void WriteLine(string value);
        void WriteLine(string format, params object[] args);
        void Write(object value);
        void Write(char c);
        void Write(string value);
        void Write(string format, params object[] args);
        IndentationScope Indent();

        int Indentation { get; set; }
    }
}

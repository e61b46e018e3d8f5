using System;

namespace NDBGen.Descriptors.Columns.Tokens
{
    /// <summary>
    /// Added to every column, so that generators can read the seed data's metadata for it. It prints nothing.
    /// </summary>
    [ColumnTokenDescriptor(new Type[0], GeneratesWhenNotPresent = true)]
    public sealed class ScriptedDataMetadataDescriptor : ColumnTokenDescriptorBase
    {
        protected override char Token
        {
            get { return '@'; }
        }

        public override string ToString()
        {
            return null;
        }
    }
}

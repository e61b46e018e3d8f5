namespace NDBGen.Descriptors.Tables.Tokens
{
    /// <summary>
    /// Table-level marker for a flags enum.
    /// </summary>
    [TableTokenDescriptor]
    public class FlagsEnumTokenDescriptor : TableTokenDescriptorBase
    {
        /// <summary>
        /// Gets the token that this descriptor represents.
        /// </summary>
        /// <value />
        protected override char Token
        {
            get { return '&'; }
        }
    }
}

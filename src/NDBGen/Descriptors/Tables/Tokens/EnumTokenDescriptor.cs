namespace NDBGen.Descriptors.Tables.Tokens
{
    /// <summary>
    /// Marks a table whose rows are an enum's members.
    /// </summary>
    [TableTokenDescriptor]
    public class EnumTokenDescriptor : TableTokenDescriptorBase
    {
        protected override char Token
        {
            get { return '#'; }
        }
    }
}

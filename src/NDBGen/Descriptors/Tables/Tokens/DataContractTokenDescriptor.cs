namespace NDBGen.Descriptors.Tables.Tokens
{
    /// <summary>
    /// Marks a table whose type is a data contract.
    /// </summary>
    [TableTokenDescriptor]
    public class DataContractTokenDescriptor : TableTokenDescriptorBase
    {
        protected override char Token
        {
            get { return '~'; }
        }
    }
}

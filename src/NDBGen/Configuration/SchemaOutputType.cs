namespace NDBGen.Configuration
{
    /// <summary>
    /// Describes the type of output to build for the sql script.
    /// </summary>
    public enum SchemaOutputType
    {
        /// <summary>
        /// Create the Schemas if they don't already exist.
        /// </summary>
        Create = 0,
        /// <summary>
        /// Destroy schemas that aren't defined in the project using the scorched earth approach.
        /// </summary>
        Obliterate = 1
    }
}

/*
 * Defines the root section that Program loads under the name "ndbgen". It holds two child
 * elements, input and output, and both are required.
 */
using System.Configuration;

namespace NDBGen.Configuration
{
    /// <summary>
    /// The <c>ndbgen</c> section: what to read and what to write.
    /// </summary>
    public class NDBGenConfigurationSection : ConfigurationSection
    {
        private const string PROPNAME_INPUT = "input";
        private const string PROPNAME_OUTPUT = "output";

        /// <summary>
        /// Passed to Parser.Parse, which builds the tables and the seed data from it.
        /// </summary>
        [ConfigurationProperty(PROPNAME_INPUT, IsRequired = true)]
        public InputElement Input
        {
            get { return (InputElement)base[PROPNAME_INPUT]; }
            set { base[PROPNAME_INPUT] = value; }
        }

        /// <summary>
        /// Program hands its schema and data branches to the generators.
        /// </summary>
        [ConfigurationProperty(PROPNAME_OUTPUT, IsRequired = true)]
        public OutputElement Output
        {
            get { return (OutputElement)base[PROPNAME_OUTPUT]; }
            set { base[PROPNAME_OUTPUT] = value; }
        }
    }
}

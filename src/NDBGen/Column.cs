/*
 * Column turns a text definition of the form name|type[,length[,scale]]|tokens into a name, a data
 * type with optional length and scale, a data type descriptor and a list of token descriptors, all
 * drawn from plugin export libraries. Parse splits the input, maps the type and then walks each
 * token character, matching it against exports whose data types cover the column's type and taking
 * any value text up to the next recognised token. Descriptors that generate when absent, or are
 * triggered by descriptor types already present, are then appended, and every descriptor is
 * initialised with the table and column. The internal constructors and AddDescriptor methods build
 * columns directly, and Equals runs the same final step on an unparsed column before comparing.
 */
namespace NDBGen
{
    using NDBGen.Descriptors;
    using NDBGen.Descriptors.Columns;
    using NDBGen.Descriptors.Columns.DataTypes;
    using NDBGen.Descriptors.Columns.Tokens;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public sealed class Column
    {
        private ExportLibrary<IColumnTokenDescriptor, ITokenDescriptorBehaviors> ColumnTokenDescriptorLibrary { get; set; }
        private ExportLibrary<IColumnDataTypeDescriptor, ITokenDescriptorMetadata> DataTypeDescriptorLibrary { get; set; }

        #region Constructors

        public Column(Table table, string input)
        {
            this.Table = table;
            this.Input = input;
            this.DescriptorList = new List<IColumnTokenDescriptor>();
            this.ColumnTokenDescriptorLibrary = new ExportLibrary<IColumnTokenDescriptor, ITokenDescriptorBehaviors>(PluginLibraries.Catalog);
            this.DataTypeDescriptorLibrary = new ExportLibrary<IColumnDataTypeDescriptor, ITokenDescriptorMetadata>(PluginLibraries.Catalog);
        }

        internal Column(Table table, string name, DataType dataType)
            : this(table, name, dataType, null, null) { }

        internal Column(Table table, string name, DataType dataType, int? length)
            : this(table, name, dataType, length, null) { }

        internal Column(Table table, string name, DataType dataType, int? length, int? scale)
        {
            this.Table = table;
            this.Name = name;
            this.DataType = dataType;
            this.Length = length;
            this.Scale = scale;
            this.ColumnTokenDescriptorLibrary = new ExportLibrary<IColumnTokenDescriptor, ITokenDescriptorBehaviors>(PluginLibraries.Catalog);
            this.DataTypeDescriptorLibrary = new ExportLibrary<IColumnDataTypeDescriptor, ITokenDescriptorMetadata>(PluginLibraries.Catalog);

            // Picks the data type descriptor whose DataTypes flags contain every bit of dataType,
            // then initialises it with this table and column.
            this.DataTypeDescriptor = this.DataTypeDescriptorLibrary.FindOne(x => ((x.DataTypes & dataType) == dataType));
            this.DataTypeDescriptor.Init(table, this);
            this.DescriptorList = new List<IColumnTokenDescriptor>();
        }

        /// <summary>
        /// Creates a fresh T, initialises it with the table, this column and the token value, and
        /// returns this column so calls can be chained.
        /// </summary>
        internal Column AddDescriptor<T>(string tokenValue)
            where T : IColumnTokenDescriptor, new()
        {
            T descriptor = new T();

            descriptor.Init(this.Table, this, tokenValue);
            this.DescriptorList.Add(descriptor);

            return this;
        }

        /// <summary>
        /// Descriptors passed here are initialised without a token value and appended in the order
        /// given.
        /// </summary>
        internal Column AddDescriptors(params IColumnTokenDescriptor[] descriptors)
        {
            foreach (IColumnDescriptor descriptor in descriptors)
                descriptor.Init(this.Table, this);
            this.DescriptorList.AddRange(descriptors);

            return this;
        }

        #endregion

        #region Properties
        public Table Table { get; private set; }
        public string Input { get; private set; }

        /// <summary>
        /// Runs after generated and triggered descriptors have been appended, so those also receive
        /// this table and column; descriptors added by Parse are initialised a second time here.
        /// </summary>
        private void InitColumnTokens()
        {
            foreach (var token in this.DescriptorList)
                ((IColumnDescriptor)token).Init(this.Table, this);
        }
        public IColumnDataTypeDescriptor DataTypeDescriptor { get; private set; }
        internal List<IColumnTokenDescriptor> DescriptorList { get; set; }
        public IColumnTokenDescriptor[] Descriptors { get { return this.DescriptorList.ToArray(); } }
        /// <summary>
        /// True when at least one descriptor renders non-empty text; ToString writes the '|'
        /// segment only in that case.
        /// </summary>
        public bool HasExtendedDefinition { get { return this.DescriptorList.Any(t => !String.IsNullOrEmpty(t.ToString())); } }
        public string Name { get; private set; }
        public DataType DataType { get; private set; }
        public int? Length { get; private set; }
        public int? Scale { get; set; }

        public bool HasMaxLength
        {
            // Int32.MaxValue marks an unbounded string length: a string type with Length 50 gives
            // true, while Int32.MaxValue or a null Length gives false.
            get { return this.Length.HasValue && this.DataType.IsStringType() && this.Length.Value != Int32.MaxValue; }
        }

        public bool IsBigType
        {
            get { return this.DataType.IsBigType() || (this.DataType.IsStringType() && this.Length.HasValue && this.Length.Value == Int32.MaxValue); }
        }

        public bool HasPrimaryKey
        {
            get { return this.DescriptorList.OfType<PrimaryKeyTokenDescriptor>().Any(); }
        }

        /// <summary>
        /// Scans from start and returns the index of the first character that is a token for an
        /// export applicable to dataType, or -1 if none is found.
        /// </summary>
        private int GetIndexOfNextToken(int start, DataType dataType, char[] tokens)
        {
            for (int index = start; index < tokens.Length; index++)
            {
                var export = this.ColumnTokenDescriptorLibrary
                    .FindOneWithMetadata(d => d.Value.Token == tokens[index] && (d.Metadata.DataTypes & dataType) == dataType);

                if (export != null)
                    return index;
            }

            return -1;
        }

        #endregion

        #region Public Methods

        public bool IsParsed { get; private set; }
        public Column Parse()
        {
            // For example, "Price|decimal,10,2|xy" gives the name "Price", the type segment
            // "decimal,10,2" and the token segment "xy"; segments after the third are ignored.
            var columnDefinitionSegments = this.Input.Trim().Split('|');

            if (columnDefinitionSegments.Length < 2)
                throw new ArgumentException("Must contain, at a minimum, a column name and a datatype delimited by |.");

            this.Name = columnDefinitionSegments[0];

            var columnParameters = columnDefinitionSegments[1].Split(',');
            try
            {
                // The whole type segment, commas included, goes to the mapper; any failure is
                // rethrown as NotSupportedException naming only the text before the first comma.
                this.DataType = DataTypeMapper.Parse(columnDefinitionSegments[1]);
            }
            catch (Exception ex)
            {
                throw new NotSupportedException("The data type '" + columnParameters[0] + "' is not supported.", ex);
            }

            if (columnParameters.Length > 1)
            {
                // "max" is matched case-insensitively and leaves Length null, and no scale is read
                // after it.
                if (columnParameters[1].ToLower() != "max")
                {
                    int length;
                    if (Int32.TryParse(columnParameters[1], out length))
                    {
                        this.Length = length;
                        if (columnParameters.Length > 2)
                        {
                            int scale;
                            if (Int32.TryParse(columnParameters[2], out scale))
                            {
                                this.Scale = scale;
                            }
                            else
                                throw new ArgumentException("The value after the second comma in a data type (scale) must be an integer.");
                        }
                    }
                    else
                        throw new ArgumentException("The value after the comma in a data type (length) must be an integer or 'max'.");
                }
            }

            var dataTypeDescriptor = this.DataTypeDescriptorLibrary.FindOneForDataType(this.DataType);
            if (dataTypeDescriptor == null)
                throw new NotSupportedException("The data type '" + this.DataType + "' is not supported.");

            this.DataTypeDescriptor = dataTypeDescriptor;
            this.DataTypeDescriptor.Init(this.Table, this);

            // Parse extended column definitions
            if (columnDefinitionSegments.Length > 2)
            {
                string tokens = columnDefinitionSegments[2];
                char[] charTokens = tokens.ToCharArray();
                for (int i = 0; i < charTokens.Length; i++)
                {
                    var token = charTokens[i];

                    var export = this.ColumnTokenDescriptorLibrary
                        .FindOneWithMetadata(t => t.Value.Token == token && (t.Metadata.DataTypes & this.DataType) == this.DataType);

                    if (export == null)
                        continue;

                    var hasValue = export.Metadata.HasValue;
                    // A generating export keeps its own token character as its value unless it
                    // also takes a value, in which case the sliced text below replaces it.
                    var tokenValue = export.Metadata.GeneratesWhenNotPresent ? token.ToString() : null;

                    if (hasValue)
                    {
                        // With tokens "a12b", where 'a' takes a value and 'b' is a token, the
                        // search from index 1 returns 3, so the value is Substring(1, 2) = "12";
                        // when -1 comes back the value runs to the end of the string.
                        var nextTokenStart = this.GetIndexOfNextToken(i + 1, this.DataType, charTokens);

                        if (nextTokenStart > 0)
                            tokenValue = tokens.Substring(i + 1, nextTokenStart - (i + 1));
                        else
                            tokenValue = tokens.Substring(i + 1);
                    }

                    export.Value.Init(this.Table, this, tokenValue);
                    this.DescriptorList.Add(export.Value);
                }
            }

            // This must follow the token loop, because generated and triggered descriptors are
            // chosen by checking which tokens and types are already in the list.
            this.AddGeneratesAndTriggered();
            this.InitColumnTokens();
            this.IsParsed = true;

            return this;
        }

        #region Private Methods

        /// <summary>
        /// Matches on the token character, so any descriptor with the same token counts as present.
        /// </summary>
        private bool TokenIsDescribed(IColumnTokenDescriptor descriptor)
        {
            return this.DescriptorList.Any(t => t.Token == descriptor.Token);
        }
        /// <summary>
        /// Matches on the exact runtime type, so a subclass of descriptorType does not count.
        /// </summary>
        private bool TokenIsDescribed(Type descriptorType)
        {
            return this.DescriptorList.Any(t => t.GetType() == descriptorType);
        }

        /// <summary>
        /// A descriptor is triggered only if it is flagged as such, applies to this data type, has
        /// a non-null TriggeredByTypes, and every type in it is already described.
        /// </summary>
        private bool TokenIsTriggered(Lazy<IColumnTokenDescriptor, ITokenDescriptorBehaviors> export)
        {
            return (export.Metadata.IsTriggered
                && (export.Metadata.DataTypes & this.DataType) == this.DataType
                && export.Metadata.TriggeredByTypes != null
                && export.Metadata.TriggeredByTypes.All(t => TokenIsDescribed(t)));
        }

        /// <summary>
        /// Appends every export that either generates when absent or is triggered, skipping any
        /// whose token is already in the list.
        /// </summary>
        private void AddGeneratesAndTriggered()
        {
            var columnsToAdd = this.ColumnTokenDescriptorLibrary
                .Exports.Where(x => (x.Metadata.GeneratesWhenNotPresent || TokenIsTriggered(x)) && !TokenIsDescribed(x.Value)).Select(x => x.Value);

            this.DescriptorList.AddRange(columnsToAdd);
        }

        #endregion

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Writes the data type descriptor's own text form first.
            builder.Append(this.DataTypeDescriptor);
            if (this.HasExtendedDefinition)
            {
                builder.Append('|');
                foreach (var tokenDescriptor in this.DescriptorList)
                {
                    // Descriptors that render null are skipped.
                    if (tokenDescriptor.ToString() != null)
                        builder.Append(tokenDescriptor);
                }
            }

            return builder.ToString();
        }

        public override bool Equals(object obj)
        {
            // Equals changes this column: one built through the internal constructors gets its
            // generated and triggered descriptors and is marked parsed before comparing, but obj
            // is not completed this way.
            if (!this.IsParsed)
            {
                this.AddGeneratesAndTriggered();
                this.InitColumnTokens();
                this.IsParsed = true;
            }

            Column other = obj as Column;
            if (other == null)
                return false;

            // Both descriptor lists pass through SortOrdered before SequenceEqual compares the
            // descriptors element by element.
            return (this.Name == other.Name &&
                    this.DataType == other.DataType &&
                    this.Length == other.Length &&
                    this.Scale == other.Scale &&
                    this.DescriptorList.SortOrdered().SequenceEqual(other.DescriptorList.SortOrdered()));
        }

        #endregion
    }
}

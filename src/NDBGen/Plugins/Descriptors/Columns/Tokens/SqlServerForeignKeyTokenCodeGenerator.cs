/*
 * Writes a named foreign-key constraint for the column toward the referenced schema, table and
 * column given by the descriptor.
 */
using NDBGen.Descriptors.Columns.Tokens;

namespace NDBGen.Plugins.Descriptors.Columns.Tokens
{
	[ColumnTokenScriptSnippetGenerator(typeof(ForeignKeyTokenDescriptor))]
	public sealed class SqlServerForeignKeyTokenCodeGenerator : SqlServerColumnTokenScriptGeneratorBase<ForeignKeyTokenDescriptor>, IOrderedMetadata
	{
		/// <summary>
		/// The placeholders are 0 referenced table, 1 own table, 2 own column, 3 referenced schema
		/// and 4 referenced column. Orders.CustomerId referencing dbo.Customers.Id gives
		/// [FK__Customers_Id__Orders_CustomerId] ... references [dbo].[Customers] ([Id]).
		/// </summary>
		private const string SQL_FORMAT = "constraint [FK__{0}_{4}__{1}_{2}] foreign key ([{2}]) references [{3}].[{0}] ([{4}])";

		protected override void WriteSql(IIndentedTextWriter writer)
		{
			writer.Write(SQL_FORMAT, this.Descriptor.ForeignKeyTable, this.Descriptor.Table.Name, this.Descriptor.Column.Name, this.Descriptor.ForeignKeySchema, this.Descriptor.ForeignKeyColumn);
		}

		int IOrderedMetadata.GenerationIndex
		{
			get { return 5; }
		}
	}
}

namespace NDBGen.Plugins
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Exports a generator under its contract type, with the descriptor type it renders as its
	/// <see cref="IGeneratorMetadata.GeneratorForDescriptorType"/>.
	/// </summary>
	[MetadataAttribute]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public abstract class GeneratorAttribute : ExportAttribute, IGeneratorMetadata
	{
		/// <param name="descriptorType">The descriptor type the generator renders.</param>
		/// <param name="descriptorContractType">The descriptor contract that type implements.</param>
		/// <param name="generatorContractType">The contract the generator is exported under.</param>
		protected GeneratorAttribute(Type descriptorType, Type descriptorContractType, Type generatorContractType)
			: base(generatorContractType)
		{
			this.GeneratorForDescriptorType = descriptorType;
		}

		public Type GeneratorForDescriptorType { get; private set; }
	}
}

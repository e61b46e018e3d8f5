/*
 * Export metadata naming the descriptor type that a generator is for.
 */
using System;
using System.ComponentModel.Composition;

using NDBGen.Descriptors;
using NDBGen.Plugins;

namespace NDBGen.Plugins
{
    public interface IGeneratorMetadata
    {
        Type GeneratorForDescriptorType { get; }
    }
}

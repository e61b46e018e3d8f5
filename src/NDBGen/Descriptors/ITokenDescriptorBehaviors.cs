/*
 * Token behavior metadata whose flags each default to false and whose trigger type list defaults
 * to null. These defaults apply when an export leaves a value out.
 */
using System.ComponentModel;
using NDBGen.Descriptors.Columns;

namespace NDBGen.Descriptors
{
    public interface ITokenDescriptorBehaviors : ITokenDescriptorMetadata
    {
        [DefaultValue(false)]
        bool HasValue { get; }
        [DefaultValue(false)]
        bool GeneratesWhenNotPresent { get; }
        [DefaultValue(false)]
        bool IsTriggered { get; }

        [DefaultValue(null)]
        System.Type[] TriggeredByTypes { get; }
    }
}

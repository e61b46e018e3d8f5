using System;

namespace NDBGen
{
    /// <summary>
    /// Attribute text with an order and a key. Values compare by key, so a set of them holds one
    /// value per key.
    /// </summary>
    public sealed class OrderedKeyedMetadataValue : IOrderedMetadata
    {
        public OrderedKeyedMetadataValue(int generationIndex, string key, string value)
        {
            this.GenerationIndex = generationIndex;
            this.Key = key;
            this.Value = value;
        }

        public int GenerationIndex { get; private set; }
        public string Key { get; private set; }
        public string Value { get; private set; }

        /// <summary>
        /// Gets a copy whose text has its placeholders filled with the given arguments.
        /// </summary>
        public OrderedKeyedMetadataValue SetArgs(params object[] args)
        {
            return new OrderedKeyedMetadataValue(this.GenerationIndex, this.Key, String.Format(this.Value, args));
        }

        public static implicit operator string(OrderedKeyedMetadataValue value)
        {
            return value.Value;
        }

        public override string ToString()
        {
            return this.Value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as OrderedKeyedMetadataValue;
            return other != null && other.Key == this.Key;
        }

        public override int GetHashCode()
        {
            return this.Key.GetHashCode();
        }
    }
}

using System.Collections;
using System.Collections.Generic;
using System.Configuration;

namespace NDBGen.Configuration
{
    /// <summary>
    /// A configuration collection of <typeparamref name="T"/> elements, keyed by each element's
    /// <see cref="ICollectionItemElement.Key"/>, that can be enumerated as its element type.
    /// </summary>
    public class GenericElementCollection<T> : ConfigurationElementCollection, IEnumerable<T>
        where T : ConfigurationElement, ICollectionItemElement, new()
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new T();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ICollectionItemElement)element).Key;
        }

        public new IEnumerator<T> GetEnumerator()
        {
            IEnumerator enumerator = base.GetEnumerator();
            while (enumerator.MoveNext())
                yield return (T)enumerator.Current;
        }
    }
}

/*
 * Wraps a MEF composition container that fills a derived class's Exports property from a catalog.
 * The base constructor builds the container and satisfies imports on itself once, so derived
 * classes receive their ImportMany arrays during construction. One generic variant exposes plain
 * exports; the other exposes lazy exports with metadata and adds filter and lookup helpers over
 * that array.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace NDBGen
{
    public abstract class ExportLibrary : IDisposable
    {
        protected ExportLibrary(ComposablePartCatalog catalog)
        {
            this.Container = new CompositionContainer(catalog);
            // Runs inside the base constructor, before any derived constructor body. Imports are
            // composed only once, so parts added to the catalog later are not picked up.
            this.Container.SatisfyImportsOnce(this);
        }

        protected CompositionContainer Container { get; private set; }

        /// <summary>
        /// This is an explicit implementation, so callers must cast to IDisposable to release the
        /// container.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Container.Dispose();
        }
    }

    public sealed class ExportLibrary<TContract> : ExportLibrary
    {
        public ExportLibrary(ComposablePartCatalog catalog)
            : base(catalog) { }

        [ImportMany]
        public TContract[] Exports { get; private set; }
    }

    public sealed class ExportLibrary<TContract, TMetadata> : ExportLibrary
    {
        public ExportLibrary(ComposablePartCatalog catalog)
            : base(catalog) { }

        [ImportMany]
        public Lazy<TContract, TMetadata>[] Exports { get; private set; }

        public TContract[] FindAll(Func<TMetadata, bool> filterPredicate)
        {
            // Reading Value creates the export's part, so only exports that pass the metadata
            // filter are instantiated.
            return Exports
                .Where(x => filterPredicate(x.Metadata))
                .Select(x => x.Value)
                .ToArray();
        }

        public Lazy<TContract, TMetadata>[] FindAllWithMetadata(Func<TMetadata, bool> filterPredicate)
        {
            return Exports
                .Where(x => filterPredicate(x.Metadata))
                .ToArray();
        }

        public ReadOnlyDictionary<TKey, TContract> FindDictionary<TKey>(Func<TMetadata, bool> filterPredicate, Func<TMetadata, TKey> keySelector)
        {
            // ToDictionary throws if two matching exports produce the same key.
            return new ReadOnlyDictionary<TKey, TContract>(Exports
                .Where(x => filterPredicate(x.Metadata))
                .ToDictionary(x => keySelector(x.Metadata), x => x.Value));
        }

        public ReadOnlyDictionary<Type, Type> FindTypeDictionary(Func<TMetadata, bool> filterPredicate, Func<TMetadata, Type> keySelector)
        {
            return new ReadOnlyDictionary<Type, Type>(Exports
                .Where(x => filterPredicate(x.Metadata))
                .ToDictionary(x => keySelector(x.Metadata), x => x.Value.GetType()));
        }

        public Lazy<TContract, TMetadata> FindOneWithMetadata(Func<Lazy<TContract, TMetadata>, bool> predicate)
        {
            // Unlike the other finders, the predicate sees the whole lazy export, not only its
            // metadata. Returns null when nothing matches.
            return Exports.Where(predicate).FirstOrDefault();
        }

        public TContract FindOne(Func<TMetadata, bool> filterPredicate)
        {
            // Returns the first match in array order, or default(TContract) when none matches.
            return Exports
                .Where(x => filterPredicate(x.Metadata))
                .Select(x => x.Value)
                .FirstOrDefault();
        }
    }
}

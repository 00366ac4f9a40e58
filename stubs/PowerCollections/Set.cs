// Stand-in for Wintellect.PowerCollections.Set<T>: an unordered collection without duplicates,
// with the members SelraBex uses (Add, AddMany, Contains, Count, enumeration).
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class Set<T> : IEnumerable<T>
    {
        private readonly HashSet<T> _items = new HashSet<T>();

        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(T item)
        {
            _items.Add(item);
        }

        public void AddMany(IEnumerable<T> items)
        {
            _items.UnionWith(items);
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

using System;
using System.Collections.Generic;

namespace TelraNor.Pooling
{
    /// <summary>
    /// Reuses plain objects: GetItem takes a released one or makes a new one.
    /// </summary>
    public class ObjectPool<T>
    {
        private readonly Func<T> _factory;
        private readonly Stack<T> _items;

        public ObjectPool(Func<T> factory, int initialSize)
        {
            _factory = factory;
            _items = new Stack<T>(initialSize);
            for (int i = 0; i < initialSize; i++)
            {
                _items.Push(factory());
            }
        }

        public T GetItem()
        {
            return _items.Count > 0 ? _items.Pop() : _factory();
        }

        public void ReleaseItem(T item)
        {
            _items.Push(item);
        }
    }
}

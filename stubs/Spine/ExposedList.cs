// Stand-in for spine-csharp's ExposedList<T>: a growable list whose backing array is open to
// callers (Items), as the Spine runtime keeps its skeleton parts.
using System;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items;
        public int Count;

        public ExposedList() : this(4)
        {
        }

        public ExposedList(int capacity)
        {
            Items = new T[capacity];
        }

        public void Add(T item)
        {
            if (Count == Items.Length)
            {
                Array.Resize(ref Items, Math.Max(4, Items.Length * 2));
            }
            Items[Count++] = item;
        }

        public void Clear()
        {
            Array.Clear(Items, 0, Count);
            Count = 0;
        }
    }
}

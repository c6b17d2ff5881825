// Stand-in for Boo.Lang's lists (Boo's runtime library): List and List<T>, plain growable lists.
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang
{
    /// <summary>
    /// Only construction from a sequence, Count and enumeration exist here; Boo's List also
    /// supports adding and indexing.
    /// </summary>
    public class List : IEnumerable
    {
        readonly System.Collections.Generic.List<object> items = new System.Collections.Generic.List<object>();

        public List(IEnumerable enumerable) { if (enumerable != null) foreach (object o in enumerable) items.Add(o); }

        public int Count { get { return items.Count; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class List<T> : IEnumerable<T>
    {
        readonly System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();

        public List(IEnumerable<T> enumerable) { if (enumerable != null) items.AddRange(enumerable); }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}

/*
 * Pins the order of the non-generic MRUList and the generic MRUList<TKey,TValue>, which are keyed
 * lists kept most recent first, where adding, setting or reading by key puts an entry on top. The
 * tests trace that order through Peek, enumeration, Keys and CopyTo, and fix the exceptions thrown
 * on a duplicate Add, a missing key, an empty list and a change during enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pelvavio.Base;
using Xunit;

namespace pelvavio.Tests
{
    public class MRUListTests
    {
        [Fact]
        public void MRUList_KeepsMostRecentFirstAndIndexerPromotes()
        {
            MRUList list = new MRUList();
            list.Add("a", 1);
            list.Add("b", 2);
            list["c"] = 3;
            Assert.Equal(3, list.Peek());

            // Reading by key promotes, so the order c, b, a becomes a, c, b.
            Assert.Equal(1, list["a"]);
            Assert.Equal(1, list.Peek());

            // MoveItemToTop gives b, a, c, and removing c leaves b, a, which is the key order the
            // enumerator yields below.
            list.MoveItemToTop("b");
            Assert.Equal(2, list.Peek());

            Assert.Equal(3, list.Remove("c"));
            Assert.False(list.Contains("c"));
            Assert.Equal(2, list.Count);

            List<object> keys = new List<object>();
            MRUEnumerator e = (MRUEnumerator)list.GetEnumerator();
            while (e.MoveNext())
                keys.Add(e.CurrentKey);
            Assert.Equal(new object[] { "b", "a" }, keys);
        }

        [Fact]
        public void MRUList_CopyToGivesValuesMostRecentFirst()
        {
            MRUList list = new MRUList();
            list.Add("a", 1);
            list.Add("b", 2);
            // The ArrayList copy and CopyTo both take values, not keys, most recent first; CopyTo
            // starts at the given index and leaves copy[0] untouched.
            Assert.Equal(new object[] { 2, 1 }, new ArrayList(list).ToArray());
            object[] copy = new object[3];
            list.CopyTo(copy, 1);
            Assert.Equal(new object[] { null, 2, 1 }, copy);
        }

        [Fact]
        public void MRUList_RefusesDuplicatesAndMissingKeys()
        {
            MRUList list = new MRUList();
            Assert.Null(list.Peek());
            list.Add("a", 1);
            Assert.Throws<ArgumentException>(() => list.Add("a", 2));
            // Setting an existing key replaces its value and moves it to the top, where a second
            // Add throws.
            list["a"] = 2;
            Assert.Equal(2, list.Peek());
            Assert.Equal(1, list.Count);
            // A missing key throws ArgumentOutOfRangeException rather than returning null.
            Assert.Throws<ArgumentOutOfRangeException>(() => list["x"]);
        }

        [Fact]
        public void MRUList_EnumeratorFailsOnceTheListChanged()
        {
            MRUList list = new MRUList();
            list.Add("a", 1);
            list.Add("b", 2);
            IEnumerator e = list.GetEnumerator();
            Assert.True(e.MoveNext());
            Assert.Equal(2, e.Current);
            list.Add("c", 3);
            // Any change after the enumerator was created makes Current, MoveNext and Reset all
            // throw, even for the element already read.
            Assert.Throws<InvalidOperationException>(() => e.Current);
            Assert.Throws<InvalidOperationException>(() => e.MoveNext());
            Assert.Throws<InvalidOperationException>(() => e.Reset());
        }

        [Fact]
        public void GenericMRUList_WorksAsDictionaryInRecentOrder()
        {
            MRUList<string, int> list = new MRUList<string, int>();
            list.Add("a", 1);
            list["b"] = 2;
            ((ICollection<KeyValuePair<string, int>>)list).Add(new KeyValuePair<string, int>("c", 3));
            Assert.Equal(new[] { "c", "b", "a" }, list.Keys);
            Assert.Equal(new[] { 3, 2, 1 }, list.ToArray());

            Assert.Equal(1, list["a"]);
            Assert.Equal(1, list.Peek());
            Assert.Equal(new[] { "a", "c", "b" }, list.Keys);

            int value;
            Assert.True(list.TryGetValue("b", out value));
            Assert.Equal(2, value);
            Assert.False(list.TryGetValue("x", out value));
            Assert.True(((IDictionary<string, int>)list).Remove("b"));
            Assert.False(((IDictionary<string, int>)list).Remove("b"));
            // Removing by pair goes by key only: ("b", 2) fails because b is already gone, while
            // ("c", 0) removes c although its value is 3.
            Assert.False(list.Remove(new KeyValuePair<string, int>("b", 2)));
            Assert.True(list.Remove(new KeyValuePair<string, int>("c", 0)));
            list.Add("c", 3);
            Assert.Equal(2, list.Values.Count);
        }

        [Fact]
        public void GenericMRUList_RulesAndErrors()
        {
            MRUList<string, int> list = new MRUList<string, int>();
            // Unlike the non-generic list, which peeks as null when empty, an empty generic list
            // throws on Peek.
            Assert.Throws<ArgumentNullException>(() => list.Peek());
            list.Add("a", 1);
            list["a"] = 5;
            Assert.Equal(5, list.Peek());
            Assert.Equal(1, list.Count);
            Assert.Throws<ArgumentOutOfRangeException>(() => list["x"]);

            list.Add("b", 2);
            list.Add("c", 3);
            IEnumerator e = list.GetEnumerator();
            Assert.True(e.MoveNext());
            Assert.Equal(3, e.Current);
            // A reorder that leaves Count unchanged still invalidates the enumerator; the order is
            // now a, c, b.
            list.MoveItemToTop("a");
            Assert.Throws<InvalidOperationException>(() => e.MoveNext());

            // Every pair is copied, most recent first, from array[arrayIndex] on.
            KeyValuePair<string, int>[] array = new KeyValuePair<string, int>[4];
            list.CopyTo(array, 1);
            Assert.Null(array[0].Key);
            Assert.Equal("a", array[1].Key);
            Assert.Equal("c", array[2].Key);
            Assert.Equal(new KeyValuePair<string, int>("b", 2), array[3]);
            // Three pairs need three slots from the start index, but index 2 in a 4-element array
            // leaves only 2, and a 2-element array has only 2.
            Assert.Throws<ArgumentException>(() => list.CopyTo(array, 2));
            Assert.Throws<ArgumentException>(() => list.CopyTo(new KeyValuePair<string, int>[2], 0));
        }
    }
}

/*
 * Keeps items in a List ordered by a caller-supplied comparison, inserting each new item at its
 * binary-search position so the list stays sorted without full re-sorts. Reads go through the
 * read-only indexer, enumeration or a read-only view. Changes go through Add, UpdateItem and
 * RemoveAt, and UpdateItem moves an item only when it no longer fits between its neighbours.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Soldetix.Raldalor.Collections
{
    public sealed class RaldalorSortedList<T> : IEnumerable<T>, IEnumerable
    {
        private List<T> sortedList;
        private RaldalorComparer<T> comparer;

        public RaldalorSortedList(Comparison<T> comparison)
        {
            sortedList = new List<T>();
            comparer = new RaldalorComparer<T>(comparison);
        }

        public T this[int index]
        {
            get
            {
                return sortedList[index];
            }
        }

        public int Count
        {
            get
            {
                return sortedList.Count;
            }
        }

        /// <summary>
        /// Returns the insertion index. BinarySearch gives the complement of the insertion point
        /// when no equal item exists: adding 4 to [1,3,5] gets ~2, which is flipped to 2, giving
        /// [1,3,4,5]. When an equal item is present, the new one goes at that item's index.
        /// </summary>
        public int Add(T item)
        {
            int i = sortedList.BinarySearch(item, comparer);

            if (i < 0)
            {
                i = ~i;
            }

            sortedList.Insert(i, item);

            return i;
        }

        /// <summary>
        /// Replaces the item at index. If it now sorts before its left neighbour or after its right
        /// one, it is removed and re-added; for example, [1,3,5] with index 1 set to 6 becomes
        /// [1,5,6] and newIndex is 2.
        /// </summary>
        public void UpdateItem(int index, T item, out int newIndex)
        {
            bool relocate = false;

            if (index > 0)
            {
                relocate |= comparer.Compare(sortedList[index - 1], item) > 0;
            }

            if (index < sortedList.Count - 1)
            {
                relocate |= comparer.Compare(item, sortedList[index + 1]) > 0;
            }

            if (relocate)
            {
                sortedList.RemoveAt(index);
                newIndex = Add(item);
            }
            else
            {
                newIndex = index;
                sortedList[index] = item;
            }
        }

        public int FindIndex(Predicate<T> predicate)
        {
            if (predicate == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorSortedList.FindIndex", "predicate");
            }

            return sortedList.FindIndex(predicate);
        }

        /// <summary>
        /// Swaps the ordering and re-sorts at once, so that later Add binary searches run against a
        /// list sorted by the new comparer.
        /// </summary>
        public void ChangeComparison(Comparison<T> comparison)
        {
            if (comparison == null)
            {
                throw RaldalorAssert.ParameterIsNull("RaldalorSortedList.ChangeComparison", "comparison");
            }

            comparer = new RaldalorComparer<T>(comparison);
            sortedList.Sort(comparer);
        }

        public void RemoveAt(int index)
        {
            sortedList.RemoveAt(index);
        }

        /// <summary>
        /// Re-sorts with the current comparer; Add and UpdateItem rely on the list being in that
        /// order.
        /// </summary>
        public void Sort()
        {
            sortedList.Sort(comparer);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return sortedList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return sortedList.GetEnumerator();
        }


        /// <summary>
        /// Create fast read-only view over the list
        /// Don't assume that it keeps updated whenever the original list changes!
        /// </summary>
        public RaldalorReadOnlyCollection<T> AsReadOnly()
        {
            return RaldalorReadOnlyCollection<T>.MakeInstance(sortedList);
        }
    }
}

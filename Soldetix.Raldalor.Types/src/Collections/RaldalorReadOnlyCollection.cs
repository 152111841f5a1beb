/*
 * Exposes a stack, queue or list through one read-only surface offering enumeration, Contains and
 * Count. The MakeInstance overloads pick a private subclass for each source type. The base keeps
 * the source as a plain IEnumerable for enumeration, while each subclass keeps its typed reference
 * to answer Contains and Count. The source is referenced, not copied, and a null source behaves as
 * an empty collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Soldetix.Raldalor.Collections
{
    /// <summary>
    /// Fast, read-only view over a standard .NET collection
    /// </summary>
    public abstract class RaldalorReadOnlyCollection<T> : IEnumerable<T>, IEnumerable
    {
        /// <summary>
        /// Stateless enumerator for a null source: MoveNext returns false at once, so a foreach
        /// over it runs zero times.
        /// </summary>
        private class EmptyEnumerator : IEnumerator<T>
        {
            public T Current
            {
                get { return default(T); }
            }

            public void Dispose()
            {
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                return false;
            }

            public void Reset()
            {
            }
        }

        /// <summary>
        /// One shared instance is enough because EmptyEnumerator holds no state to reset or
        /// dispose.
        /// </summary>
        private static IEnumerator<T> emptyEnumerator = new EmptyEnumerator();


        /// <summary>
        /// Null for CollectionNull, or when a MakeInstance overload was given null; GetEnumerator
        /// checks this.
        /// </summary>
        private IEnumerable<T> enumerable;

        public abstract bool Contains(T item);
        public abstract int Count { get; }

        protected RaldalorReadOnlyCollection(IEnumerable<T> enumerable)
        {
            this.enumerable = enumerable;
        }

        /// <summary>
        /// A null source yields the shared empty enumerator; otherwise the source's own enumerator
        /// is used, so order follows the source: a Stack yields top first, a Queue front first and
        /// a list by index.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return enumerable == null ? emptyEnumerator : enumerable.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns a fresh empty view with Count 0 and Contains always false.
        /// </summary>
        public static RaldalorReadOnlyCollection<T> MakeInstance()
        {
            return new CollectionNull();
        }

        public static RaldalorReadOnlyCollection<T> MakeInstance(Stack<T> stack)
        {
            return new CollectionOverStack(stack);
        }

        public static RaldalorReadOnlyCollection<T> MakeInstance(Queue<T> queue)
        {
            return new CollectionOverQueue(queue);
        }

        public static RaldalorReadOnlyCollection<T> MakeInstance(IList<T> list)
        {
            return new CollectionOverList(list);
        }


        private sealed class CollectionNull : RaldalorReadOnlyCollection<T>
        {
            internal CollectionNull()
                : base(null)
            {
            }

            public override bool Contains(T item)
            {
                return false;
            }

            public override int Count
            {
                get { return 0; }
            }
        }

        private sealed class CollectionOverStack : RaldalorReadOnlyCollection<T>
        {
            private Stack<T> stack;

            internal CollectionOverStack(Stack<T> stack)
                : base(stack)
            {
                this.stack = stack;
            }

            public override bool Contains(T item)
            {
                // The null check covers MakeInstance being called with a null stack; the queue and
                // list subclasses repeat the same pattern.
                return stack != null && stack.Contains(item);
            }

            public override int Count
            {
                get
                {
                    return stack == null ? 0 : stack.Count;
                }
            }
        }

        private sealed class CollectionOverQueue : RaldalorReadOnlyCollection<T>
        {
            private Queue<T> queue;

            internal CollectionOverQueue(Queue<T> queue)
                : base(queue)
            {
                this.queue = queue;
            }

            public override bool Contains(T item)
            {
                return queue != null && queue.Contains(item);
            }

            public override int Count
            {
                get
                {
                    return queue == null ? 0 : queue.Count;
                }
            }
        }

        private sealed class CollectionOverList : RaldalorReadOnlyCollection<T>
        {
            private IList<T> list;

            internal CollectionOverList(IList<T> list)
                : base(list)
            {
                this.list = list;
            }

            public override bool Contains(T item)
            {
                return list != null && list.Contains(item);
            }

            public override int Count
            {
                get
                {
                    return list == null ? 0 : list.Count;
                }
            }
        }
    }
}

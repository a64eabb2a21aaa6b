using System.Threading;

namespace LORNEREX.Mobile.Net.Collections
{
    /// <summary>
    /// Lock-free queue: pushes go at the head of a linked chain and pops walk to and detach the
    /// last node.
    /// </summary>
    public sealed class ConcurrentQueue<T>
    {
        public void Enqueue(T value)
        {
            mHead.InsertHead(value);
        }

        public bool TryDequeue(out T value)
        {
            return mHead.TryRemoveTail(out value);
        }

        public bool IsEmpty
        {
            get { return mHead.IsTail; }
        }

        #region Semantic Types

        private sealed class Node
        {
            public Node(T value)
            {
                mValue = value;
            }

            public T Value
            {
                get { return mValue; }
            }

            public bool IsTail
            {
                get { return mNext == null; }
            }

            /// <summary>
            /// Retries until no other push has changed the link since it was read.
            /// </summary>
            public void InsertHead(T value)
            {
                var node = new Node(value);
                object original;

                do
                {
                    original = mNext as Node;

                    node.mNext = original;
                }
                while (Interlocked.CompareExchange(ref mNext, node, original) != original);
            }

            /// <summary>
            /// Walks to the end of the chain; the last node is unlinked by CAS, and a lost race
            /// retries from the parent node, or from this node when the parent became the tail.
            /// </summary>
            public bool TryRemoveTail(out T value)
            {
                Node parent = this;

                while (true)
                {
                    Node node = parent.mNext as Node;

                    if (node == null)
                    {
                        if (parent == this)
                        {
                            value = default(T);

                            return false;
                        }

                        parent = this;
                        continue;
                    }

                    if (node.mNext != null)
                    {
                        parent = node;
                        continue;
                    }

                    if (Interlocked.CompareExchange(ref parent.mNext, null, node) == node)
                    {
                        value = node.Value;

                        return true;
                    }
                }
            }

            private object mNext = null;
            private T mValue;
        }

        #endregion

        /// <summary>
        /// Sentinel node: its own value is never returned.
        /// </summary>
        private Node mHead = new Node(default(T));
    }
}

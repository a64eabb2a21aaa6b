using System.Collections;
using System.Collections.Generic;

namespace SolraDor.Common.Tree
{
	/// <summary>
	/// A tree node holding a value; enumerating it visits the node and its descendants, depth or
	/// breadth first as EnumerationOrder says.
	/// </summary>
	public class Node<T> : IEnumerable<Node<T>>
	{
		private readonly List<Node<T>> m_children = new List<Node<T>>();

		public T Data { get; private set; }
		public Node<T> Parent { get; private set; }
		public eEumerationOrder EnumerationOrder { get; set; }

		public Node(T _data, Node<T> _parent)
		{
			Data = _data;
			Parent = _parent;
		}

		public void AddChildren(IEnumerable<Node<T>> _children)
		{
			foreach (Node<T> child in _children)
			{
				// Only Parent moves. A child already listed under another node stays in that
				// node's list as well.
				child.Parent = this;
				m_children.Add(child);
			}
		}

		public IEnumerator<Node<T>> GetEnumerator()
		{
			LinkedList<Node<T>> pending = new LinkedList<Node<T>>();
			pending.AddFirst(this);
			while (pending.Count > 0)
			{
				Node<T> node = pending.First.Value;
				pending.RemoveFirst();
				yield return node;
				// Only this node's EnumerationOrder is read; the children's own settings play no
				// part in this walk.
				if (EnumerationOrder == eEumerationOrder.eBreadthFirst)
				{
					foreach (Node<T> child in node.m_children)
					{
						pending.AddLast(child);
					}
				}
				else
				{
					// Children are pushed in reverse so the first child comes out first, which
					// gives pre-order.
					for (int i = node.m_children.Count - 1; i >= 0; --i)
					{
						pending.AddFirst(node.m_children[i]);
					}
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}

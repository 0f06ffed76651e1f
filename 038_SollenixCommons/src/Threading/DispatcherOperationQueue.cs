/*
 * Holds pending dispatcher operations in one FIFO queue per DispatcherPriority value and hands
 * them out lowest enum value first. The constructor builds the sorted priority list once, Enqueue
 * files an operation by its Priority, and Dequeue scans that list. Every member locks the same
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Commons.Threading
{
	/// <summary>
	/// Operation queue.
	/// </summary>
	internal sealed class DispatcherOperationQueue
	{
		private readonly Dictionary<DispatcherPriority, Queue<DispatcherOperation>> m_OperationsQueue;
		private readonly DispatcherPriority[] m_SortedPriorities;
		private readonly object m_SyncRoot = new object();

		internal DispatcherOperationQueue()
		{
			m_OperationsQueue = new Dictionary<DispatcherPriority, Queue<DispatcherOperation>>();
			var priorities = Enum.GetValues(typeof(DispatcherPriority));
			m_SortedPriorities = new DispatcherPriority[priorities.Length];
			priorities.CopyTo(m_SortedPriorities, 0);
			// Sorting by underlying enum value sets the dequeue order: the queue for the smallest
			// value is drained before the next.
			Array.Sort(m_SortedPriorities);
			foreach (var priority in m_SortedPriorities)
			{
				m_OperationsQueue.Add(priority, new Queue<DispatcherOperation>());
			}
		}

		public int Count
		{
			get
			{
				lock (m_SyncRoot)
				{
					return m_OperationsQueue.Values.Sum(queue => queue.Count);
				}
			}
		}

		public DispatcherOperation Dequeue()
		{
			lock (m_SyncRoot)
			{
				// FirstOrDefault stops the lazy query at the first non-empty queue, so exactly one
				// operation is removed. With all queues empty it returns null.
				return m_SortedPriorities
					.Select(priority => m_OperationsQueue[priority])
					.Where(queue => queue.Count > 0)
					.Select(queue => queue.Dequeue())
					.FirstOrDefault();
			}
		}

		public void Enqueue(DispatcherOperation operation)
		{
			lock (m_SyncRoot)
			{
				// A Priority that is not a defined enum value has no queue, and the indexer throws
				// KeyNotFoundException.
				m_OperationsQueue[operation.Priority].Enqueue(operation);
			}
		}

		public void Clear()
		{
			lock (m_SyncRoot)
			{
				// All is used only to visit each queue; the lambda returns true so no queue is
				// skipped.
				m_OperationsQueue.Values.All(queue =>
				                             	{
				                             		queue.Clear();
				                             		return true;
				                             	});
			}
		}
	}
}

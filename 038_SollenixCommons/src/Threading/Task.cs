/*
 * Pairs an action with an optional argument for TaskQueue. It uses value equality so the queue can
 * skip a task equal to one already waiting. One constructor fills the argumentless action, and the
 * other fills the action and its argument, leaving the unused field null.
 */
using System;

namespace Sollenix.Commons.Threading
{
	internal class Task
	{
		#region Fields

		private readonly Action<object> m_ActionWithArgument;

		private readonly Action m_ActionWithoutArgument;

		private readonly Object m_Argument;

		#endregion

		#region .ctors

		public Task(Action action)
		{
			m_ActionWithoutArgument = action;
		}

		public Task(Action<object> action, Object argument)
		{
			m_ActionWithArgument = action;
			m_Argument = argument;
		}

		#endregion

		#region Public properties

		public Action<object> ActionWithArgument
		{
			get { return m_ActionWithArgument; }
		}

		public Action ActionWithoutArgument
		{
			get { return m_ActionWithoutArgument; }
		}

		public Object Argument
		{
			get { return m_Argument; }
		}
		#endregion

		#region Equality members

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// Requires an exact type match, so an instance of a subclass is never equal to a Task.
			if (obj.GetType() != typeof(Task))
			{
				return false;
			}
			return Equals((Task)obj);
		}

		public bool Equals(Task other)
		{
			if (ReferenceEquals(null, other))
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Delegates compare by target and method, so two tasks built from the same method on
			// the same object are equal. The argument compares by reference, not by Equals.
			return other.m_ActionWithoutArgument == m_ActionWithoutArgument &&
				other.m_ActionWithArgument == m_ActionWithArgument &&
				other.m_Argument == m_Argument;
		}

		public override int GetHashCode()
		{
			// Equal tasks hash alike: a null field counts as 0, and the three hashes are mixed by
			// multiplying and XOR.
			var result = (m_ActionWithArgument != null ? m_ActionWithArgument.GetHashCode() : 0);
			result = (result * 397) ^ (m_ActionWithoutArgument != null ? m_ActionWithoutArgument.GetHashCode() : 0);
			result = (result * 397) ^ (m_Argument != null ? m_Argument.GetHashCode() : 0);
			return result;
		}
		#endregion
	}
}

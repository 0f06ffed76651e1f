/*
 * Base for comparers that compare two objects member by member. Equals handles nulls, reference
 * identity and differing runtime types itself, and passes only two non-null objects of exactly the
 * same type to the subclass's EqualsInner. Each subclass also supplies GetHashCode.
 */
using System.Collections.Generic;

namespace SolleNix.Utils.ClassComparison
{
    public abstract class AdapterEqualityComparerBase<TClass> : IEqualityComparer<TClass>
    {
        public abstract int GetHashCode(TClass obj);
        protected abstract bool EqualsInner(TClass first, TClass second);

        public bool Equals(TClass first, TClass second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            if (ReferenceEquals(first, second))
            {
                return true;
            }

            // An instance of a derived type never equals an instance of the base type, even when
            // the compared members match.
            if (first.GetType() != second.GetType())
            {
                return false;
            }

            return EqualsInner(first, second);
        }
    }
}

namespace SolleNix.Utils.Extensions
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Extensions that DeepCopyExtension builds on.
    /// </summary>
    public static class ObjectExtensions
    {
        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// A shallow copy of any object (its fields copied one by one).
        /// </summary>
        public static object CloneAny(this object original)
        {
            return original == null ? null : MemberwiseCloneMethod.Invoke(original, null);
        }

        /// <summary>
        /// Calls the action with the array and the indices of each of its elements, in every rank.
        /// </summary>
        public static void ForEach(this Array array, Action<Array, int[]> action)
        {
            if (array.LongLength == 0)
            {
                return;
            }

            var indices = new int[array.Rank];
            for (int i = 0; i < array.Rank; i++)
            {
                indices[i] = array.GetLowerBound(i);
            }

            while (true)
            {
                action(array, (int[])indices.Clone());

                int dimension = array.Rank - 1;
                while (dimension >= 0 && ++indices[dimension] > array.GetUpperBound(dimension))
                {
                    indices[dimension] = array.GetLowerBound(dimension);
                    dimension--;
                }

                if (dimension < 0)
                {
                    return;
                }
            }
        }
    }
}

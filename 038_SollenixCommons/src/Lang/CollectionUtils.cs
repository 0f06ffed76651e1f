using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sollenix.Commons.Lang
{
    public static class CollectionUtils
    {
        public static void RemoveAll<T>(List<T> list, List<T> toRemove)
        {
            foreach (T _i in toRemove)
            {
                list.Remove(_i);
            }
        }

        public static int Count(IEnumerable enumerable)
        {
            int count = 0;
            if (enumerable != null)
            {
                count = enumerable.Cast<object>().Count();
            }
            return count;
        }

        /// <summary>
        /// Checks whether an array contains a given value
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array">Array to check</param>
        /// <param name="element">Element to look for</param>
        /// <returns></returns>
        public static bool Contains<T>(T[] array, T element)
        {
            return array.Any(obj => obj.Equals(element));
        }

        /// <summary>
        /// Checks whether a string array contains a given string
        /// </summary>
        /// <param name="array"></param>
        /// <param name="element"></param>
        /// <param name="caseSensitive"></param>
        /// <returns></returns>
        public static bool ContainsString(string[] array, string element, bool caseSensitive)
        {
            return array.Select(el => caseSensitive ? el : el.ToLower())
                .Select(left => new {left, right = caseSensitive ? element : element.ToLower()})
                .Where(a => a.left == a.right).Select(a => a.left).Any();
        }

        /// <summary>
        ///  Joins a list of items into a string
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">List to join</param>
        /// <param name="delimiter">Delimiter to use</param>
        /// <returns></returns>
        public static string Join<T>(List<T> list, string delimiter)
        {
            var sb = new StringBuilder();
            foreach (var item in list)
            {
                if (sb.Length > 0)
                {
                    sb.Append(delimiter);
                }
                sb.Append(item);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Checks whether two arrays are equal
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <returns></returns>
        public static bool ArraysEquals<T>(T[] a1, T[] a2)
        {
            if (ReferenceEquals(a1, a2))
            {
                return true;
            }

            if (a1 == null || a2 == null)
            {
                return false;
            }

            if (a1.Length != a2.Length)
            {
                return false;
            }

            return !a1.Where((t, i) => !Equals(t, a2[i])).Any();
        }

        /// <summary>
        /// Checks whether two arrays are equal (does not depend on the contents order)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <returns></returns>
        public static bool NonsortableArraysEquals<T>(T[] a1, T[] a2)
        {
            if (ReferenceEquals(a1, a2))
            {
                return true;
            }

            if (a1 == null || a2 == null)
            {
                return false;
            }

            if (a1.Length != a2.Length)
            {
                return false;
            }

            return a1.All(el => Array.IndexOf(a2, el) >= 0);
        }

        /// <summary>
        /// Checks whether two lists are equal (does not depend on the contents order)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <returns></returns>
        public static bool NonsortableListsEquals<T>(List<T> a1, List<T> a2)
        {
            if (ReferenceEquals(a1, a2))
            {
                return true;
            }

            if (a1 == null || a2 == null)
            {
                return false;
            }

            if (a1.Count != a2.Count)
            {
                return false;
            }

            return a1.All(a2.Contains);
        }

        // It's only works with array, NOT used for lists

        /// <summary>
        /// Join two arrays into one
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="firstArr"></param>
        /// <param name="secondArr"></param>
        /// <returns></returns>
        public static T[] JoinArrays<T>(T[] firstArr, T[] secondArr)
        {
            if (firstArr == null || secondArr == null)
            {
                return null;
            }

            var joinedArr = new T[firstArr.Length + secondArr.Length];
            Array.Copy(firstArr, 0, joinedArr, 0, firstArr.Length);
            Array.Copy(secondArr, 0, joinedArr, firstArr.Length, secondArr.Length);
            return joinedArr;
        }

        public static List<T> JoinCollections<T>(IEnumerable<T> firstCollection, IEnumerable<T> secondCollection)
        {
            var joined = new List<T>(firstCollection);
            joined.AddRange(secondCollection);
            return joined;
        }
    }
}

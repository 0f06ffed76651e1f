/*
 * Deep-copies an object graph by reflection. Copy starts InternalCopy with a visited map keyed by
 * reference, so each shared or cyclic reference maps to a single clone. InternalCopy returns
 * strings, value types and null as they are and yields null for delegates. Everything else it
 * clones with CloneAny, then replaces each non-primitive array element and each reference-typed
 * field with its own recursive copy. Private fields of base classes are reached in a separate
 * pass, since GetFields on the derived type does not return them.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using SolleNix.Utils.Extensions;

namespace SolleNix.Utils.Collections
{
    public static class DeepCopyExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPrimitive(this Type type)
        {
            // Strings and all value types count as primitive and are shared, not copied.
            return (type == typeof(String)) || (type.IsValueType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Object Copy(this Object originalObject)
        {
            return InternalCopy(originalObject, new Dictionary<Object, Object>(new ReferenceEqualityComparer()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Object InternalCopy(Object originalObject, IDictionary<Object, Object> visited)
        {
            if (originalObject == null) return null;
            var typeToReflect = originalObject.GetType();
            if (IsPrimitive(typeToReflect)) return originalObject;
            // Looking this up before cloning stops a cycle from recursing forever and keeps shared
            // references shared in the copy.
            if (visited.ContainsKey(originalObject)) return visited[originalObject];
            if (typeof(Delegate).IsAssignableFrom(typeToReflect)) return null;    // WE DON'T COPY LAMBDAS
            var cloneObject = originalObject.CloneAny();
            if (typeToReflect.IsArray)
            {
                var arrayType = typeToReflect.GetElementType();
                if (IsPrimitive(arrayType) == false)
                {
                    var clonedArray = (Array)(object)cloneObject;
                    // Each element of the cloned array is replaced by the copy of that element,
                    // recursing through InternalCopy.
                    clonedArray.ForEach((array, indices) => array.SetValue(InternalCopy(clonedArray.GetValue(indices), visited), indices));
                }
            }
            // Registered before the fields are walked, so a field pointing back to this object
            // receives this clone.
            visited.Add(originalObject, cloneObject);
            CopyFields(originalObject, visited, cloneObject, typeToReflect);
            RecursiveCopyBaseTypePrivateFields(originalObject, visited, cloneObject, typeToReflect);
            return cloneObject;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RecursiveCopyBaseTypePrivateFields(Object originalObject, IDictionary<Object, Object> visited, Object cloneObject, Type typeToReflect)
        {
            // Recurses to the root type first, then copies each level's private instance fields on
            // the way back down, deepest base first.
            if (typeToReflect.BaseType != null)
            {
                RecursiveCopyBaseTypePrivateFields(originalObject, visited, cloneObject, typeToReflect.BaseType);
                CopyFields(originalObject, visited, cloneObject, typeToReflect.BaseType, BindingFlags.Instance | BindingFlags.NonPublic, info => info.IsPrivate);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CopyFields(Object originalObject, IDictionary<Object, Object> visited, Object cloneObject, Type typeToReflect, BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy, Func<FieldInfo, bool> filter = null)
        {
            foreach (var fieldInfo in typeToReflect.GetFields(bindingFlags))
            {
                if (filter != null && filter(fieldInfo) == false) continue;
                // String and value-type fields are not touched here; they keep whatever CloneAny
                // put in the clone.
                if (IsPrimitive(fieldInfo.FieldType)) continue;
                var originalFieldValue = fieldInfo.GetValue(originalObject);
                var clonedFieldValue = InternalCopy(originalFieldValue, visited);
                fieldInfo.SetValue(cloneObject, clonedFieldValue);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Copy<T>(this T original)
        {
            return (T)Copy((Object)original);
        }
    }

    public class ReferenceEqualityComparer : EqualityComparer<Object>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode(object obj)
        {
            // Identical references hash alike, so the type's own hash stays consistent with the
            // reference equality above.
            return obj == null ? 0 : obj.GetHashCode();
        }
    }
}

/*
 * ModuleTokenResolver caches the ModuleHandle of the first module of its own assembly and turns
 * metadata tokens into runtime type and field handles against that module. Its static constructor
 * fills moduleHandle by chaining the small wrappers: the type handle becomes a Type, the Type
 * gives its Assembly, the Assembly gives its module array, and the first element gives its
 * ModuleHandle. The runtime runs the static constructor before any static member is used, so the
 * resolve methods find the handle already set. LookupTable is a separate class whose static
 * string-to-int dictionary starts as null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Obfuscation.Runtime
{
	internal partial class ModuleTokenResolver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleTokenResolver()
		{
			rQfcdyMaEB7aUWgTHLC(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReturnTrue()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ReturnFalse()
		{
			return false;
		}

		/// <summary>
		/// The wrappers take and return plain object where possible and are marked NoInlining, so
		/// each stays a distinct call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static Type GetTypeFromHandle(RuntimeTypeHandle o)
		{
			return Type.GetTypeFromHandle(o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetModules(object o)
		{
			// GetModules returns a Module array; the static constructor's cast to object[] works
			// because arrays of reference types are covariant.
			return ((Assembly)o).GetModules();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ModuleHandle GetModuleHandle(object o)
		{
			return ((System.Reflection.Module)o).ModuleHandle;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeTypeHandle ResolveTypeHandle(int token)
		{
			// The token must name a type in the cached module, or the runtime throws.
			return moduleHandle.GetRuntimeTypeHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RuntimeFieldHandle ResolveFieldHandle(int token)
		{
			return moduleHandle.GetRuntimeFieldHandleFromMetadataToken(token);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static ModuleTokenResolver()
		{
			moduleHandle = GetModuleHandle(((object[])GetModules(GetTypeFromHandle(typeof(ModuleTokenResolver).TypeHandle).Assembly))[0]);
		}

		internal static ModuleHandle moduleHandle;
	}
}

internal class LookupTable
{
	internal static Dictionary<string, int> Entries;
}

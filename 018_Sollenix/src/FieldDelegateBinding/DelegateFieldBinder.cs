/*
 * Fills the public fields of a type with delegates by reflection. The type is picked by token.
 * Each field's own metadata token is mapped to a method token, and a delegate of the resolved type
 * itself, wrapping that method, is stored in the field. All tokens are resolved against the
 * manifest module captured by the static constructor. The static constructor finds that module
 * from the assembly that holds a fixed type.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FieldDelegateBinding;

internal partial class DelegateFieldBinder
{
  internal delegate void ObjectCallback(object o);

  /// <summary>
  /// Set once by the static constructor and read by every lookup in BindDelegateFields.
  /// </summary>
  internal static object manifestModule;

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void BindDelegateFields(int typeToken)
  {
    // Adding 0x02000000 gives a TypeDef token in ECMA-335 terms; for example, typeToken 5 becomes
    // 0x02000005.
    Type type = ResolveModuleType(manifestModule, 33554432 + typeToken);
    FieldInfo[] fields = type.GetFields();
    for (int num = 0; num < fields.Length; num++)
    {
      FieldInfo fieldInfo = fields[num];
      // A field token has tag 0x04 in its top byte, so adding 0x06000000 yields tag 0x0A, a
      // MemberRef token. For example, 0x04000003 becomes 0x0A000003.
      MethodInfo method = (MethodInfo)ResolveModuleMethod(manifestModule, GetMetadataToken(fieldInfo) + 100663296);
      // The delegate has no bound target and is written with a null target. An instance field here
      // makes SetValue throw, and a mismatched signature makes CreateDelegate throw.
      SetFieldValue(fieldInfo, null, (MulticastDelegate)CreateDelegateFromMethod(type, method));
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public DelegateFieldBinder()
  {
    // Runs the startup hook before the instance is passed to svsoTAOHwppRFNNASsyM.
    EnsureNativeLoaded();
    svsoTAOHwppRFNNASsyM(this);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  static DelegateFieldBinder()
  {
    EnsureNativeLoaded();
    // 33555034 also carries the TypeDef tag 0x02. Only the assembly of that type matters, because
    // its manifest module becomes manifestModule.
    manifestModule = GetManifestModule(GetRuntimeType(GetTypeHandleFromToken(33555034)).Assembly);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static Type ResolveModuleType(object module, int token)
  {
    return ((Module)module).ResolveType(token);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static int GetMetadataToken(object member)
  {
    return ((MemberInfo)member).MetadataToken;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object ResolveModuleMethod(object module, int token)
  {
    return ((Module)module).ResolveMethod(token);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object CreateDelegateFromMethod(Type a, object b)
  {
    return Delegate.CreateDelegate(a, (MethodInfo)b);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void SetFieldValue(object field, object target, object value)
  {
    ((FieldInfo)field).SetValue(target, value);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static void EnsureNativeLoaded()
  {
    Startup.Bootstrapper.F1jGVqEzjis1L();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
  {
    return id20oBsLnygYqjopP5h.ek9IlbsCjRD7sZVqVJL.WP1GVqAm3qeit(token);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static Type GetRuntimeType(RuntimeTypeHandle handle)
  {
    return Type.GetTypeFromHandle(handle);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  internal static object GetManifestModule(object assembly)
  {
    return ((Assembly)assembly).ManifestModule;
  }
}

using System;

namespace Sollenix.UI.Annotations
{
  /// <summary>
  /// Default sets three bits: 1 | 2 | 4 = 7; InstantiatedNoFixedConstructorSignature (8) is not
  /// part of it.
  /// </summary>
  [Flags]
  public enum ImplicitUseKindFlags
  {
      /// <summary>
      /// Defined from members declared below it; the compiler resolves that order.
      /// </summary>
      Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
      Access = 1,
      Assign = 2,
      InstantiatedWithFixedConstructorSignature = 4,
      InstantiatedNoFixedConstructorSignature = 8,
  }

  /// <summary>
  /// Default is Itself (1) alone, so the members are not covered unless Members is given.
  /// </summary>
  [Flags]
  public enum ImplicitUseTargetFlags
  {
      Default = Itself,
      Itself = 1,

      // Members of entity marked with attribute are considered used.
      Members = 2,

      // Entity marked with attribute and all its members considered used.
      WithMembers = Itself | Members
  }
}

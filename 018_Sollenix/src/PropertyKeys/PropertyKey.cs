/*
 * Pairs a format GUID with a numeric property id in a four-byte-packed sequential layout, and
 * exposes six prebuilt keys as static read-only fields. The static constructor fills them before
 * any static member is first used. Title has its own GUID and id 2, while the Pid fields share a
 * second GUID, with ids 2 through 6 matching their names.
 */
namespace PropertyKeys
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Identifies a shell property by format identifier and property identifier.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct PropertyKey
    {
        /// <summary>
        /// Field order forms the layout: the 16-byte GUID comes first, then the 4-byte id, giving a
        /// 20-byte struct.
        /// </summary>
        private readonly Guid formatId;

        private readonly uint propertyId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static PropertyKey()
        {
            Title = new PropertyKey(new Guid("F29F85E0-4FF9-1068-AB91-08002B27B3D9"), 2);
            PidFive = new PropertyKey(new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3"), 5);
            PidSix = new PropertyKey(new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3"), 6);
            PidTwo = new PropertyKey(new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3"), 2);
            PidFour = new PropertyKey(new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3"), 4);
            PidThree = new PropertyKey(new Guid("9F4C2855-9F79-4B39-A8D0-E1D42DE1D5F3"), 3);
        }

        /// <summary>
        /// Both fields are readonly, so a key cannot change after this constructor sets it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PropertyKey(Guid formatId, uint propertyId)
        {
            this.formatId = formatId;
            this.propertyId = propertyId;
        }

        public static readonly PropertyKey Title;

        public static readonly PropertyKey PidFive;

        public static readonly PropertyKey PidSix;

        public static readonly PropertyKey PidTwo;

        public static readonly PropertyKey PidFour;

        public static readonly PropertyKey PidThree;
    }
}

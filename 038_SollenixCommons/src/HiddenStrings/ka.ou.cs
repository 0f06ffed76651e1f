// Hidden-string table ka.ou: the first commit reads its strings through this obfuscated accessor class, which no
// file defines. The strings are hidden data: each member keeps only the name its callers use and returns null
// (no data, no decoder), as DEVELOPERS.md asks.
namespace ka
{
    internal static class ou
    {
        public static string F() => null;
        public static string FP() => null;
        public static string GY() => null;
        public static string GZ() => null;
        public static string Gx() => null;
        public static string Gy() => null;
        public static string Gz() => null;
        public static string IL() => null;
        public static string M() => null;
        public static string Q() => null;
        public static string e() => null;
        public static string fx() => null;
        public static string gA() => null;
        public static string gB() => null;
        public static string gC() => null;
        public static string ga() => null;
        public static string gb() => null;
        public static string jJ() => null;
        public static string jK() => null;
        public static string jL() => null;
        public static string jj() => null;
        public static string jk() => null;
        public static string jl() => null;
    }
}

// Stand-in for the encoded string table la.lb that the generated descriptor classes of this part
// (AuthReflection, LicenseReflection, AppsManagementService) read their descriptor pieces and
// property names from. No file of the first commit defines it; per the project rules it holds the
// member names only, each returning null (no data, no decoder), so the descriptors these classes
// build stay empty. The README lists it.
namespace la
{
    public static class lb
    {
        public static string A() => null;
        public static string BH() => null;
        public static string DR() => null;
        public static string DS() => null;
        public static string DT() => null;
        public static string DU() => null;
        public static string Dr() => null;
        public static string Ds() => null;
        public static string GA() => null;
        public static string GB() => null;
        public static string GC() => null;
        public static string GD() => null;
        public static string GE() => null;
        public static string Ga() => null;
        public static string Gb() => null;
        public static string Gc() => null;
        public static string Gd() => null;
        public static string Ge() => null;
        public static string b() => null;
        public static string fF() => null;
        public static string fG() => null;
        public static string fH() => null;
        public static string fI() => null;
        public static string fJ() => null;
        public static string fK() => null;
        public static string fL() => null;
        public static string fM() => null;
        public static string fN() => null;
        public static string fO() => null;
        public static string fP() => null;
        public static string fQ() => null;
        public static string fR() => null;
        public static string fS() => null;
        public static string fT() => null;
        public static string fU() => null;
        public static string fV() => null;
        public static string fW() => null;
        public static string fX() => null;
        public static string fY() => null;
        public static string fZ() => null;
        public static string ff() => null;
        public static string fg() => null;
        public static string fh() => null;
        public static string fi() => null;
        public static string fj() => null;
        public static string fk() => null;
        public static string fl() => null;
        public static string fm() => null;
        public static string fn() => null;
        public static string fo() => null;
        public static string fp() => null;
        public static string fq() => null;
        public static string fr() => null;
        public static string fs() => null;
        public static string ft() => null;
        public static string fu() => null;
        public static string fv() => null;
        public static string fw() => null;
        public static string fx() => null;
        public static string fy() => null;
        public static string fz() => null;
    }
}

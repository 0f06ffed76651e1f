// Stand-in for the gateway's activation service (the licence emulator behind IActivate, which the gateway hands to
// the plug-in's UpdateLicMode). The licence server is not rebuilt: this stand-in always refuses (no contract, no
// trial, no attributes, no thumbprints).
using Sollenix.TrafInsp.Plugin;

namespace TIPlugin
{
    public sealed class RefusedActivation : IActivate
    {
        public int GetCurrLicMode() { return 0; }

        public bool IsTrialMode() { return false; }

        public int GetContract() { return 0; }

        public string GetActAttribute(string OID) { return null; }

        public string GetActAttributeDecrypt(string OID) { return null; }

        public string GetActThumbprint() { return null; }

        public string GetRootThumbprint() { return null; }
    }
}

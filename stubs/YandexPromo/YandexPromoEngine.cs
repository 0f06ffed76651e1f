// Plain stand-in for the partner-offer (advertising) engine, which is not rebuilt: no offer applies, so
// the installer skips the promo step; the offer choices are kept and ApplyPromo records that it ran.
namespace Sollenix.Burn.Promo
{
    public static class YandexPromoEngine
    {
        public static bool InstallElements { get; set; }

        public static bool InstallManager { get; set; }

        public static bool InstallBrowser { get; set; }

        public static bool SetSearch { get; set; }

        public static bool Applied { get; private set; }

        public static bool IsYandexPromoApplies()
        {
            return false;
        }

        public static void ApplyPromo(object state)
        {
            Applied = true;
        }
    }
}

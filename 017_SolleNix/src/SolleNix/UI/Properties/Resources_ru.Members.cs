namespace Sollenix.UI.Properties {
    /// <summary>
    ///   The names under which Resources_ru.2-4 and Resources.ru.* read the culture and the resource manager
    ///   that Resources_ru.Designer.cs declares.
    /// </summary>
    public partial class Resources_ru {
        
        private static global::System.Globalization.CultureInfo eVLkwLmZG9 => resourceCulture;
        
        private static global::System.Resources.ResourceManager oZy1SJMa5xv9qxVwpPW() => ResourceManager;
        
        private static object OWr84jMQw5WBvToRQeT(global::System.Resources.ResourceManager manager, string name, global::System.Globalization.CultureInfo culture) => manager.GetString(name, culture);
    }
}

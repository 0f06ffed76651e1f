namespace SolleNix.Utils.Orm
{
    using System.Collections.Generic;

    /// <summary>
    /// Typed key/value access over the preferences table; equal keys of different types stay separate.
    /// </summary>
    public interface IPreferencesMapper
    {
        void SetValue(dynamic key, dynamic value, bool isSilent = false);

        void SetValues(IEnumerable<KeyValuePair<object, object>> values, bool isSilent = false);

        T GetValue<T>(dynamic key);

        List<T> GetValues<T>();

        bool Remove<T>(dynamic key);

        void RemoveAll<T>();

        bool ContainsKey<T>(string key);
    }
}

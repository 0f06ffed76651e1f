namespace SolleNix.Sciter.Types
{
    public sealed partial class DnsServerDetectedResult
    {
        // Creates Proto DnsServerDetectedResult element.
        // <param name="name">DetectServer result name</param>
        // <param name="address">DetectServer result address</param>
        public DnsServerDetectedResult(string name, string address)
        {
            // Writes the backing fields directly, so values are stored exactly as passed.
            name_ = name;
            address_ = address;
        }
    }
}

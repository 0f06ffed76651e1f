namespace Sollenix.Commons.Threading
{
    /// <summary>
    /// One reader/writer lock per name (SolleNix.Utils.Threading), under the namespace the filter imports.
    /// </summary>
    public class NamedReaderWriterLocker : SolleNix.Utils.Threading.NamedReaderWriterLocker
    {
    }
}

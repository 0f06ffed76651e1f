namespace Sollenix.ViewModel.FilteringLog
{
    /// <summary>
    /// How the filtering log shows a response body: not at all, as text or as an image
    /// </summary>
    public enum PreviewType
    {
        None,
        Text,
        Image
    }
}

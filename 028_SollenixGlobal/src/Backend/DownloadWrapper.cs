namespace Sollenix.Global.Backend
{
	using System.ComponentModel;
	using System.Net;
	using System.Threading;

	/// <summary>
	/// Download wrapper
	/// </summary>
	public class DownloadWrapper
	{
		#region Fields

		/// <summary>
		/// Manual reset event object
		/// </summary>
		private readonly ManualResetEvent manualResetEvent = new ManualResetEvent(false);

		/// <summary>
		/// Download URL
		/// </summary>
		private string downloadUrl;

		/// <summary>
		/// Download file path
		/// </summary>
		private string downloadFilePath;

		/// <summary>
		/// Downloading timeout
		/// </summary>
		private int downloadingTimeout;

		/// <summary>
		/// DownloadProgressChangedEventHandler object
		/// </summary>
		private DownloadProgressChangedEventHandler downloadProgressChanged;

		/// <summary>
		/// AsyncCompletedEventHandler object
		/// </summary>
		private AsyncCompletedEventHandler downloadFileCompleted;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DownloadWrapper"/> class
		/// </summary>
		/// <param name="downloadUrl">Download URL</param>
		/// <param name="downloadFilePath">Download file path</param>
		/// <param name="downloadingTimeout">Downloading timeout</param>
		public DownloadWrapper(string downloadUrl, string downloadFilePath, int downloadingTimeout)
		{
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when an asynchronous download operation successfully transfers some or all of the data
		/// </summary>
		public event DownloadProgressChangedEventHandler DownloadProgressChanged
		{
			// Because this is an explicit accessor, the compiler creates no hidden delegate field,
			// so a handler is kept only if this body stores it.
			add
			{
			}

			remove
			{
			}
		}

		/// <summary>
		/// Occurs when an asynchronous resource-download operation completes
		/// </summary>
		public event AsyncCompletedEventHandler DownloadFileCompleted
		{
			// Because this is an explicit accessor, the compiler creates no hidden delegate field,
			// so a handler is kept only if this body stores it.
			add
			{
			}

			remove
			{
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Method for downloading file from URL
		/// </summary>
		/// <returns>Download file path</returns>
		public string DownloadFile()
		{
			// Callers must handle a null return, because as written this method always returns
			// null rather than a file path.
			return null;
		}

		/// <summary>
		/// Cancel downloading file
		/// </summary>
		/// <param name="webClient">WebClient object</param>
		public void CancelDownloading(WebClient webClient)
		{
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Method that is called when a WebClient event is occured
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">DownloadProgressChangedEventArgs object</param>
		private void WebClientProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
		}

		/// <summary>
		/// Method that is called when a WebClient event is occured
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">AsyncCompletedEventArgs object</param>
		private void WebClientDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
		}

		#endregion
	}
}

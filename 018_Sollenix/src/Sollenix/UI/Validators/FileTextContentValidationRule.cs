namespace Sollenix.UI.Validators
{
    using System;
    using System.IO;
    using SolleNix.Utils.Rules;

    /// <summary>
    /// Written from its callers (the userscript and custom filter install dialogs): a path whose
    /// local file holds text, not binary data. A link is left to the install itself, which reads it.
    /// </summary>
    public class FileTextContentValidationRule : AbstractStringValidationRule
    {
        private const int CHECKED_BYTES = 8000;

        public static bool IsValidPath(string path)
        {
            if (!path.IsLocalFile())
            {
                return ValidationUtils.IsValidUrlOrFilePath(path);
            }

            string localPath = Uri.TryCreate(path, UriKind.Absolute, out Uri uri) && uri.IsFile ? uri.LocalPath : path;
            if (!File.Exists(localPath))
            {
                return false;
            }

            // A text file holds no NUL byte; binary files do within their first block.
            byte[] buffer = new byte[CHECKED_BYTES];
            using (FileStream stream = File.OpenRead(localPath))
            {
                int read = stream.Read(buffer, 0, buffer.Length);
                return Array.IndexOf(buffer, (byte)0, 0, read) < 0;
            }
        }

        protected override bool IsValid(string inputString)
        {
            return IsValidPath(inputString);
        }
    }
}

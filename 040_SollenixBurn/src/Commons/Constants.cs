namespace Sollenix.Burn.Commons
{
    using System;

    public static class Constants
    {
        /// <summary>
        /// Pipe server name of the application's older versions.
        /// </summary>
        public static readonly string MutexAppOld = Environment.UserName + @"_83570542-C5F8-47BA-B854-DB660C1500BB";
    }
}

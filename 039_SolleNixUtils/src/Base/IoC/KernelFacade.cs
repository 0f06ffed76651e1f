namespace SolleNix.Utils.Base.IoC
{
    using System;
    using System.IO;

    /// <summary>
    /// Where the program keeps its data: the Sollenix folder of the machine's application data
    /// (as the launcher's logs use it), unless set otherwise.
    /// </summary>
    public sealed class KernelFacade
    {
        public static KernelFacade Current { get; } = new KernelFacade();

        public string StorageRootPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Sollenix");
    }
}

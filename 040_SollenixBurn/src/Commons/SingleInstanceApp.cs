namespace Sollenix.Burn.Commons
{
    using System;
    using System.IO.Pipes;
    using System.Threading;

    /// <summary>
    /// Keeps the installer to one running copy: the first copy holds a named mutex and listens on a
    /// pipe of the same name; a later copy fails to acquire and knocks on the pipe, which raises
    /// OtherApplicationStarted in the first copy.
    /// </summary>
    public static class SingleInstanceApp
    {
        private static Mutex s_Mutex;
        private static string s_Id;

        public static event EventHandler OtherApplicationStarted;

        public static bool Acquire(string id)
        {
            bool createdNew;
            var mutex = new Mutex(true, id, out createdNew);
            if (!createdNew)
            {
                mutex.Dispose();
                Knock(id);
                return false;
            }

            s_Mutex = mutex;
            s_Id = id;
            Listen();
            return true;
        }

        private static void Knock(string id)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", id + "_Pipe", PipeDirection.Out))
                {
                    client.Connect(1000);
                    client.WriteByte(1);
                }
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Cannot notify the running instance: {0}", ex.Message);
            }
        }

        private static void Listen()
        {
            var server = new NamedPipeServerStream(s_Id + "_Pipe", PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            server.BeginWaitForConnection(OnConnected, server);
        }

        private static void OnConnected(IAsyncResult result)
        {
            var server = (NamedPipeServerStream)result.AsyncState;
            try
            {
                server.EndWaitForConnection(result);
            }
            catch (Exception)
            {
                server.Dispose();
                return;
            }

            server.Dispose();
            OtherApplicationStarted?.Invoke(null, EventArgs.Empty);
            Listen();
        }
    }
}

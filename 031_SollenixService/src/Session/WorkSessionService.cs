namespace Sollenix.Service.Session
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Class provides methods to count duration of service work.
    /// </summary>
    public class WorkSessionService : IWorkSessionService
    {
        /// <summary>
        /// Stopwatch object to count duration.
        /// </summary>
        private readonly Stopwatch stopwatch;

        /// <summary>
        /// Initializes instance of <see cref="WorkSessionService"/> class.
        /// </summary>
        public WorkSessionService()
        {
            stopwatch = new Stopwatch();
        }

        /// <inheritdoc />
        public TimeSpan SessionDuration => stopwatch.Elapsed;

        /// <inheritdoc />
        public void StartSession()
        {
            // Starting twice is ignored, so duration keeps accumulating from the first start.
            if (stopwatch.IsRunning)
            {
                return;
            }

            stopwatch.Start();
        }

        /// <inheritdoc />
        public void StopSession()
        {
            // The field is set in the constructor, so this check never fires; stopping pauses
            // rather than resets, and a later start continues the total.
            if (stopwatch == null)
            {
                return;
            }

            stopwatch.Stop();
        }
    }
}

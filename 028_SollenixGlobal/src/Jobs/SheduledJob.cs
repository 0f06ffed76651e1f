namespace Sollenix.Global.Jobs
{
    using System;

    /// <summary>
    /// Job that is executed on predefined time rates
    /// </summary>
    public class SheduledJob
    {
        /// <summary>
        /// Gets or sets action that job should do
        /// </summary>
        public Action Action { get; set; }

        /// <summary>
        /// Gets or sets job name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets time before the action should be called first time
        /// </summary>
        public int DueTime { get; set; }

        /// <summary>
        /// Gets or sets time between job calls
        /// </summary>
        public int Period { get; set; }

        /// <summary>
        /// Gets or sets time between job calls in case of fail
        /// </summary>
        public int FailedJobPeriod { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether we should check internet availability to run the job
        /// </summary>
        public bool CheckInternetAvaliablity { get; set; }

        /// <summary>
        /// Parameterless constructor leaves every member at its default, so Action is null and
        /// DueTime, Period and FailedJobPeriod are 0 until the caller sets them.
        /// </summary>
        public SheduledJob()
        {
            // Do nothing
        }
    }
}

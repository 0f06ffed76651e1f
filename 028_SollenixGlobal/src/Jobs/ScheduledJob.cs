/*
 * Plain holder for one scheduled job: the delegate to run, its name, its timing values and whether
 * internet availability should be checked.
 */
using System;

namespace Sollenix.Global.Jobs
{
	public class ScheduledJob
	{
		public Action Action 
		{ 
			get; 
			set; 
		}

		public string Name 
		{ 
			get; 
			set; 
		}

		public int DueTime 
		{ 
			get; 
			set; 
		}

		public int Period 
		{ 
			get; 
			set; 
		}

		public int FailedJobPeriod 
		{ 
			get; 
			set; 
		}

		public bool CheckInternetAvailability 
		{ 
			get; 
			set; 
		}

		public ScheduledJob() {
			// Internet checking stays on unless a caller switches it off after construction.
			this.CheckInternetAvailability = true;
		}
	}
}

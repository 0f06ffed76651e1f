/*
 * Returns strings for fixed indexes 2181 through 2229, one static getter per index. Each getter
 * reads asf at its own index and calls asg only when that entry is null, passing the same index
 * and two further numbers. Nothing in these getters writes to asf. The second numbers form one
 * contiguous run: each equals the previous call's second number plus its third, starting at 75031.
 */
namespace va
{
	internal partial class vb
	{
		/// <summary>
		/// The first argument to asg always repeats the asf index. Here 75031 + 6 gives the 75037
		/// passed by the next getter.
		/// </summary>
		public static string GetString2181()
		{
			return asf[2181] ?? asg(2181, 75031, 6);
		}

		/// <summary>
		/// The third number here, 113, is the largest in the run; 75037 + 113 = 75150 is where
		/// GetString2183 starts.
		/// </summary>
		public static string GetString2182()
		{
			return asf[2182] ?? asg(2182, 75037, 113);
		}

		public static string GetString2183()
		{
			return asf[2183] ?? asg(2183, 75150, 36);
		}

		public static string GetString2184()
		{
			return asf[2184] ?? asg(2184, 75186, 42);
		}

		public static string GetString2185()
		{
			return asf[2185] ?? asg(2185, 75228, 14);
		}

		public static string GetString2186()
		{
			return asf[2186] ?? asg(2186, 75242, 13);
		}

		/// <summary>
		/// The smallest third number in the run is 3, so GetString2188 starts at 75255 + 3 = 75258.
		/// </summary>
		public static string GetString2187()
		{
			return asf[2187] ?? asg(2187, 75255, 3);
		}

		public static string GetString2188()
		{
			return asf[2188] ?? asg(2188, 75258, 81);
		}

		public static string GetString2189()
		{
			return asf[2189] ?? asg(2189, 75339, 84);
		}

		public static string GetString2190()
		{
			return asf[2190] ?? asg(2190, 75423, 67);
		}

		public static string GetString2191()
		{
			return asf[2191] ?? asg(2191, 75490, 57);
		}

		public static string GetString2192()
		{
			return asf[2192] ?? asg(2192, 75547, 54);
		}

		public static string GetString2193()
		{
			return asf[2193] ?? asg(2193, 75601, 60);
		}

		public static string GetString2194()
		{
			return asf[2194] ?? asg(2194, 75661, 50);
		}

		public static string GetString2195()
		{
			return asf[2195] ?? asg(2195, 75711, 46);
		}

		public static string GetString2196()
		{
			return asf[2196] ?? asg(2196, 75757, 58);
		}

		public static string GetString2197()
		{
			return asf[2197] ?? asg(2197, 75815, 48);
		}

		public static string GetString2198()
		{
			return asf[2198] ?? asg(2198, 75863, 42);
		}

		public static string GetString2199()
		{
			return asf[2199] ?? asg(2199, 75905, 61);
		}

		/// <summary>
		/// The 75966 passed here is 75905 + 61, taken from GetString2199.
		/// </summary>
		public static string GetString2200()
		{
			return asf[2200] ?? asg(2200, 75966, 51);
		}

		public static string GetString2201()
		{
			return asf[2201] ?? asg(2201, 76017, 45);
		}

		public static string GetString2202()
		{
			return asf[2202] ?? asg(2202, 76062, 58);
		}

		public static string GetString2203()
		{
			return asf[2203] ?? asg(2203, 76120, 58);
		}

		public static string GetString2204()
		{
			return asf[2204] ?? asg(2204, 76178, 56);
		}

		public static string GetString2205()
		{
			return asf[2205] ?? asg(2205, 76234, 25);
		}

		public static string GetString2206()
		{
			return asf[2206] ?? asg(2206, 76259, 50);
		}

		public static string GetString2207()
		{
			return asf[2207] ?? asg(2207, 76309, 49);
		}

		public static string GetString2208()
		{
			return asf[2208] ?? asg(2208, 76358, 49);
		}

		public static string GetString2209()
		{
			return asf[2209] ?? asg(2209, 76407, 51);
		}

		public static string GetString2210()
		{
			return asf[2210] ?? asg(2210, 76458, 52);
		}

		public static string GetString2211()
		{
			return asf[2211] ?? asg(2211, 76510, 52);
		}

		public static string GetString2212()
		{
			return asf[2212] ?? asg(2212, 76562, 48);
		}

		public static string GetString2213()
		{
			return asf[2213] ?? asg(2213, 76610, 49);
		}

		public static string GetString2214()
		{
			return asf[2214] ?? asg(2214, 76659, 49);
		}

		public static string GetString2215()
		{
			return asf[2215] ?? asg(2215, 76708, 46);
		}

		public static string GetString2216()
		{
			return asf[2216] ?? asg(2216, 76754, 60);
		}

		public static string GetString2217()
		{
			return asf[2217] ?? asg(2217, 76814, 40);
		}

		public static string GetString2218()
		{
			return asf[2218] ?? asg(2218, 76854, 60);
		}

		public static string GetString2219()
		{
			return asf[2219] ?? asg(2219, 76914, 56);
		}

		public static string GetString2220()
		{
			return asf[2220] ?? asg(2220, 76970, 57);
		}

		public static string GetString2221()
		{
			return asf[2221] ?? asg(2221, 77027, 57);
		}

		public static string GetString2222()
		{
			return asf[2222] ?? asg(2222, 77084, 55);
		}

		public static string GetString2223()
		{
			return asf[2223] ?? asg(2223, 77139, 23);
		}

		public static string GetString2224()
		{
			return asf[2224] ?? asg(2224, 77162, 53);
		}

		public static string GetString2225()
		{
			return asf[2225] ?? asg(2225, 77215, 17);
		}

		public static string GetString2226()
		{
			return asf[2226] ?? asg(2226, 77232, 24);
		}

		/// <summary>
		/// Check: 77232 + 24 from GetString2226 gives 77256, and adding 77 gives the 77333 used by
		/// GetString2228.
		/// </summary>
		public static string GetString2227()
		{
			return asf[2227] ?? asg(2227, 77256, 77);
		}

		public static string GetString2228()
		{
			return asf[2228] ?? asg(2228, 77333, 52);
		}

		/// <summary>
		/// This is the last getter in the run; its second plus third number, 77385 + 41 = 77426,
		/// marks the end of the span the run covers.
		/// </summary>
		public static string GetString2229()
		{
			return asf[2229] ?? asg(2229, 77385, 41);
		}
	}
}

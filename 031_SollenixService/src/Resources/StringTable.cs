/*
 * Exposes indexed string accessors. Each one returns the dcu entry at its own index, or, when that
 * entry is null, the result of dcv called with the same index, a start offset and a length. The
 * offsets in this range are contiguous: each call's offset equals the previous call's offset plus
 * its length. So the spans run back to back from 95486 up to 98837. Every accessor here is static
 * and parameterless, and its number always matches both the dcu index and the first argument
 * passed to dcv.
 */
namespace Sollenix.Service.Resources
{
    internal partial class StringTable
    {
        /// <summary>
        /// Starts the run at offset 95486 with length 33, so the next accessor's offset is 95486 +
        /// 33 = 95519.
        /// </summary>
        public static string String2403()
        {
            // With the ?? operator, dcv is evaluated only while dcu[2403] is null; a non-null
            // entry is returned directly and dcv is not called at all.
            return dcu[2403] ?? dcv(2403, 95486, 33);
        }

        /// <summary>
        /// Inserting or resizing an entry means shifting every later offset by the same difference;
        /// otherwise neighbouring spans would overlap or leave a gap (here 95519 + 34 = 95553 for
        /// 2405).
        /// </summary>
        public static string String2404()
        {
            return dcu[2404] ?? dcv(2404, 95519, 34);
        }

        public static string String2405()
        {
            return dcu[2405] ?? dcv(2405, 95553, 33);
        }

        public static string String2406()
        {
            return dcu[2406] ?? dcv(2406, 95586, 31);
        }

        /// <summary>
        /// A length of 73 moves the next offset from 95617 to 95690, as passed by 2408.
        /// </summary>
        public static string String2407()
        {
            return dcu[2407] ?? dcv(2407, 95617, 73);
        }

        public static string String2408()
        {
            return dcu[2408] ?? dcv(2408, 95690, 50);
        }

        public static string String2409()
        {
            return dcu[2409] ?? dcv(2409, 95740, 47);
        }

        public static string String2410()
        {
            return dcu[2410] ?? dcv(2410, 95787, 32);
        }

        /// <summary>
        /// 59 units starting at 95819 end at 95878, exactly where 2412 begins.
        /// </summary>
        public static string String2411()
        {
            return dcu[2411] ?? dcv(2411, 95819, 59);
        }

        public static string String2412()
        {
            return dcu[2412] ?? dcv(2412, 95878, 37);
        }

        public static string String2413()
        {
            return dcu[2413] ?? dcv(2413, 95915, 47);
        }

        public static string String2414()
        {
            return dcu[2414] ?? dcv(2414, 95962, 43);
        }

        public static string String2415()
        {
            return dcu[2415] ?? dcv(2415, 96005, 45);
        }

        public static string String2416()
        {
            return dcu[2416] ?? dcv(2416, 96050, 48);
        }

        public static string String2417()
        {
            return dcu[2417] ?? dcv(2417, 96098, 33);
        }

        public static string String2418()
        {
            return dcu[2418] ?? dcv(2418, 96131, 28);
        }

        /// <summary>
        /// One of the longer spans in this range: 135 units from 96159, ending at 96294 where 2420
        /// begins.
        /// </summary>
        public static string String2419()
        {
            return dcu[2419] ?? dcv(2419, 96159, 135);
        }

        public static string String2420()
        {
            return dcu[2420] ?? dcv(2420, 96294, 23);
        }

        public static string String2421()
        {
            return dcu[2421] ?? dcv(2421, 96317, 55);
        }

        public static string String2422()
        {
            return dcu[2422] ?? dcv(2422, 96372, 36);
        }

        public static string String2423()
        {
            return dcu[2423] ?? dcv(2423, 96408, 31);
        }

        /// <summary>
        /// 127 units from 96439 give 96566, the offset used by 2425.
        /// </summary>
        public static string String2424()
        {
            return dcu[2424] ?? dcv(2424, 96439, 127);
        }

        public static string String2425()
        {
            return dcu[2425] ?? dcv(2425, 96566, 20);
        }

        public static string String2426()
        {
            return dcu[2426] ?? dcv(2426, 96586, 22);
        }

        /// <summary>
        /// A short span of 7 at 96608, so 2428 starts at 96615.
        /// </summary>
        public static string String2427()
        {
            return dcu[2427] ?? dcv(2427, 96608, 7);
        }

        public static string String2428()
        {
            return dcu[2428] ?? dcv(2428, 96615, 35);
        }

        public static string String2429()
        {
            return dcu[2429] ?? dcv(2429, 96650, 63);
        }

        public static string String2430()
        {
            return dcu[2430] ?? dcv(2430, 96713, 47);
        }

        public static string String2431()
        {
            return dcu[2431] ?? dcv(2431, 96760, 45);
        }

        /// <summary>
        /// The shortest span in this range, length 1 at 96805, is followed by a length-2 span at
        /// 96806, so even one-unit entries keep the offsets contiguous.
        /// </summary>
        public static string String2432()
        {
            return dcu[2432] ?? dcv(2432, 96805, 1);
        }

        public static string String2433()
        {
            return dcu[2433] ?? dcv(2433, 96806, 2);
        }

        public static string String2434()
        {
            return dcu[2434] ?? dcv(2434, 96808, 59);
        }

        public static string String2435()
        {
            return dcu[2435] ?? dcv(2435, 96867, 43);
        }

        public static string String2436()
        {
            return dcu[2436] ?? dcv(2436, 96910, 32);
        }

        public static string String2437()
        {
            return dcu[2437] ?? dcv(2437, 96942, 17);
        }

        public static string String2438()
        {
            return dcu[2438] ?? dcv(2438, 96959, 20);
        }

        /// <summary>
        /// Length 7 at 96979; adding it gives 96986 for 2440.
        /// </summary>
        public static string String2439()
        {
            return dcu[2439] ?? dcv(2439, 96979, 7);
        }

        public static string String2440()
        {
            return dcu[2440] ?? dcv(2440, 96986, 17);
        }

        public static string String2441()
        {
            return dcu[2441] ?? dcv(2441, 97003, 50);
        }

        public static string String2442()
        {
            return dcu[2442] ?? dcv(2442, 97053, 47);
        }

        public static string String2443()
        {
            return dcu[2443] ?? dcv(2443, 97100, 36);
        }

        public static string String2444()
        {
            return dcu[2444] ?? dcv(2444, 97136, 40);
        }

        public static string String2445()
        {
            return dcu[2445] ?? dcv(2445, 97176, 35);
        }

        public static string String2446()
        {
            return dcu[2446] ?? dcv(2446, 97211, 22);
        }

        public static string String2447()
        {
            return dcu[2447] ?? dcv(2447, 97233, 44);
        }

        /// <summary>
        /// Consecutive spans of 74 and 79 units: 97277 + 74 = 97351, then 97351 + 79 = 97430.
        /// </summary>
        public static string String2448()
        {
            return dcu[2448] ?? dcv(2448, 97277, 74);
        }

        public static string String2449()
        {
            return dcu[2449] ?? dcv(2449, 97351, 79);
        }

        /// <summary>
        /// Length 4 at 97430 puts 2451 at 97434.
        /// </summary>
        public static string String2450()
        {
            return dcu[2450] ?? dcv(2450, 97430, 4);
        }

        public static string String2451()
        {
            return dcu[2451] ?? dcv(2451, 97434, 26);
        }

        /// <summary>
        /// Two length-3 spans, 2452 and 2454, sit around a length-10 span: 97460, 97463, 97473,
        /// then 97476 for 2455.
        /// </summary>
        public static string String2452()
        {
            return dcu[2452] ?? dcv(2452, 97460, 3);
        }

        public static string String2453()
        {
            return dcu[2453] ?? dcv(2453, 97463, 10);
        }

        public static string String2454()
        {
            return dcu[2454] ?? dcv(2454, 97473, 3);
        }

        public static string String2455()
        {
            return dcu[2455] ?? dcv(2455, 97476, 31);
        }

        public static string String2456()
        {
            return dcu[2456] ?? dcv(2456, 97507, 18);
        }

        public static string String2457()
        {
            return dcu[2457] ?? dcv(2457, 97525, 19);
        }

        public static string String2458()
        {
            return dcu[2458] ?? dcv(2458, 97544, 35);
        }

        public static string String2459()
        {
            return dcu[2459] ?? dcv(2459, 97579, 13);
        }

        /// <summary>
        /// 163 units from 97592 land on 97755, the offset passed by 2461.
        /// </summary>
        public static string String2460()
        {
            return dcu[2460] ?? dcv(2460, 97592, 163);
        }

        public static string String2461()
        {
            return dcu[2461] ?? dcv(2461, 97755, 20);
        }

        public static string String2462()
        {
            return dcu[2462] ?? dcv(2462, 97775, 16);
        }

        public static string String2463()
        {
            return dcu[2463] ?? dcv(2463, 97791, 13);
        }

        public static string String2464()
        {
            return dcu[2464] ?? dcv(2464, 97804, 23);
        }

        public static string String2465()
        {
            return dcu[2465] ?? dcv(2465, 97827, 23);
        }

        public static string String2466()
        {
            return dcu[2466] ?? dcv(2466, 97850, 18);
        }

        public static string String2467()
        {
            return dcu[2467] ?? dcv(2467, 97868, 16);
        }

        public static string String2468()
        {
            return dcu[2468] ?? dcv(2468, 97884, 28);
        }

        public static string String2469()
        {
            return dcu[2469] ?? dcv(2469, 97912, 25);
        }

        /// <summary>
        /// The longest span in this range, 166 units from 97937, giving 98103 for 2471.
        /// </summary>
        public static string String2470()
        {
            return dcu[2470] ?? dcv(2470, 97937, 166);
        }

        public static string String2471()
        {
            return dcu[2471] ?? dcv(2471, 98103, 7);
        }

        public static string String2472()
        {
            return dcu[2472] ?? dcv(2472, 98110, 36);
        }

        public static string String2473()
        {
            return dcu[2473] ?? dcv(2473, 98146, 42);
        }

        public static string String2474()
        {
            return dcu[2474] ?? dcv(2474, 98188, 24);
        }

        /// <summary>
        /// Same length as 2474 (24), so the offsets step evenly: 98188, 98212, 98236.
        /// </summary>
        public static string String2475()
        {
            return dcu[2475] ?? dcv(2475, 98212, 24);
        }

        public static string String2476()
        {
            return dcu[2476] ?? dcv(2476, 98236, 19);
        }

        public static string String2477()
        {
            return dcu[2477] ?? dcv(2477, 98255, 33);
        }

        public static string String2478()
        {
            return dcu[2478] ?? dcv(2478, 98288, 19);
        }

        public static string String2479()
        {
            return dcu[2479] ?? dcv(2479, 98307, 25);
        }

        public static string String2480()
        {
            return dcu[2480] ?? dcv(2480, 98332, 36);
        }

        /// <summary>
        /// 60 units from 98368 reach 98428, where 2482 begins.
        /// </summary>
        public static string String2481()
        {
            return dcu[2481] ?? dcv(2481, 98368, 60);
        }

        public static string String2482()
        {
            return dcu[2482] ?? dcv(2482, 98428, 38);
        }

        public static string String2483()
        {
            return dcu[2483] ?? dcv(2483, 98466, 21);
        }

        public static string String2484()
        {
            return dcu[2484] ?? dcv(2484, 98487, 45);
        }

        public static string String2485()
        {
            return dcu[2485] ?? dcv(2485, 98532, 45);
        }

        public static string String2486()
        {
            return dcu[2486] ?? dcv(2486, 98577, 38);
        }

        public static string String2487()
        {
            return dcu[2487] ?? dcv(2487, 98615, 39);
        }

        public static string String2488()
        {
            return dcu[2488] ?? dcv(2488, 98654, 30);
        }

        public static string String2489()
        {
            return dcu[2489] ?? dcv(2489, 98684, 42);
        }

        public static string String2490()
        {
            return dcu[2490] ?? dcv(2490, 98726, 60);
        }

        public static string String2491()
        {
            return dcu[2491] ?? dcv(2491, 98786, 37);
        }

        /// <summary>
        /// Length 5 at 98823 leads to 98828 for the final accessor.
        /// </summary>
        public static string String2492()
        {
            return dcu[2492] ?? dcv(2492, 98823, 5);
        }

        /// <summary>
        /// The last accessor covers 98828 plus 9, so nothing in this range goes past offset 98837.
        /// </summary>
        public static string String2493()
        {
            return dcu[2493] ?? dcv(2493, 98828, 9);
        }
    }
}

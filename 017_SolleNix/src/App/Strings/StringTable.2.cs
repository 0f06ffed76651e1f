/*
 * Returns the text for each index from 750 to 1117, one accessor per index, 368 in all. Each
 * accessor returns whatever Cache already holds at its index; only when that slot is null does it
 * return the result of LoadText, called with the same index, a start and a span. The entries are
 * packed back to back: each one starts where the previous one ends. For example, 750 starts at
 * 24795 and spans 30, so 751 starts at 24825. The run ends at 36475, so it covers 11680 units.
 * Nothing in these accessors assigns Cache, and they share no state other than it, so they can be
 * called in any order.
 */
namespace App.Strings
{
	internal partial class StringTable
	{
		/// <summary>
		/// This is the first accessor of the run. The ?? operator reads Cache[750] once and calls
		/// LoadText only when that slot is null. An empty string stored in the slot is not null, so
		/// it is returned as it is, with no load.
		/// </summary>
		public static string CachedText750()
		{
			// This entry starts at 24795 and spans 30, so it ends at 24825, exactly where
			// CachedText751 begins. The same back-to-back packing holds for every pair of
			// neighbors down to 1117.
			return Cache[750] ?? LoadText(750, 24795, 30);
		}

		public static string CachedText751()
		{
			// 24825 plus 44 gives 24869, the start that CachedText752 passes. If this span were
			// edited without moving every later start, there would be a gap or an overlap between
			// neighboring entries.
			return Cache[751] ?? LoadText(751, 24825, 44);
		}

		/// <summary>
		/// The index 752 is written twice, once in Cache[752] and once as LoadText's first
		/// argument. Every accessor here keeps these two numbers equal. If only one were changed,
		/// the null check would read one slot while the load received a different index.
		/// </summary>
		public static string CachedText752()
		{
			return Cache[752] ?? LoadText(752, 24869, 49);
		}

		public static string CachedText753()
		{
			// 24918 plus 44 lands on 24962, the start used by CachedText754.
			return Cache[753] ?? LoadText(753, 24918, 44);
		}

		public static string CachedText754()
		{
			// Span 19 is one of the shorter ones in this part of the run. 24962 plus 19 gives
			// 24981, where CachedText755 begins.
			return Cache[754] ?? LoadText(754, 24962, 19);
		}

		public static string CachedText755()
		{
			// Span 20 from 24981 ends at 25001, which matches the start passed by 756.
			return Cache[755] ?? LoadText(755, 24981, 20);
		}

		public static string CachedText756()
		{
			// Span 18 ends at 25019, where CachedText757 starts. Entries 872 and 913 further down
			// have the same span of 18.
			return Cache[756] ?? LoadText(756, 25001, 18);
		}

		public static string CachedText757()
		{
			return Cache[757] ?? LoadText(757, 25019, 19);
		}

		public static string CachedText758()
		{
			// 25038 plus 23 is 25061, the start of 759. A one-unit shift here would move the start
			// of every entry after it.
			return Cache[758] ?? LoadText(758, 25038, 23);
		}

		public static string CachedText759()
		{
			return Cache[759] ?? LoadText(759, 25061, 25);
		}

		public static string CachedText760()
		{
			// 25086 plus 27 gives 25113, the start used by CachedText761.
			return Cache[760] ?? LoadText(760, 25086, 27);
		}

		public static string CachedText761()
		{
			return Cache[761] ?? LoadText(761, 25113, 24);
		}

		public static string CachedText762()
		{
			// 762 starts at 25137, and its span of 26 carries the next start to 25163 for 763.
			return Cache[762] ?? LoadText(762, 25137, 26);
		}

		public static string CachedText763()
		{
			return Cache[763] ?? LoadText(763, 25163, 28);
		}

		public static string CachedText764()
		{
			// 25191 plus 26 gives 25217. Spans of 26 and 28 alternate from 762 through 765.
			return Cache[764] ?? LoadText(764, 25191, 26);
		}

		public static string CachedText765()
		{
			return Cache[765] ?? LoadText(765, 25217, 28);
		}

		public static string CachedText766()
		{
			// Span 30 from 25245 reaches 25275, where 767 picks up.
			return Cache[766] ?? LoadText(766, 25245, 30);
		}

		public static string CachedText767()
		{
			// If Cache[767] is null and LoadText returns null, the whole ?? expression is null. In
			// that case this accessor passes null through to its caller without substituting
			// anything.
			return Cache[767] ?? LoadText(767, 25275, 26);
		}

		public static string CachedText768()
		{
			return Cache[768] ?? LoadText(768, 25301, 30);
		}

		public static string CachedText769()
		{
			// 25331 plus 24 gives 25355, the start of 770.
			return Cache[769] ?? LoadText(769, 25331, 24);
		}

		public static string CachedText770()
		{
			// Span 32 from 25355 ends at 25387, matching the start passed by CachedText771.
			return Cache[770] ?? LoadText(770, 25355, 32);
		}

		public static string CachedText771()
		{
			return Cache[771] ?? LoadText(771, 25387, 29);
		}

		public static string CachedText772()
		{
			// Span 39 from 25416 ends at 25455, which is 773's start.
			return Cache[772] ?? LoadText(772, 25416, 39);
		}

		public static string CachedText773()
		{
			return Cache[773] ?? LoadText(773, 25455, 34);
		}

		public static string CachedText774()
		{
			return Cache[774] ?? LoadText(774, 25489, 39);
		}

		public static string CachedText775()
		{
			// 25528 plus 40 is 25568, the start of 776.
			return Cache[775] ?? LoadText(775, 25528, 40);
		}

		public static string CachedText776()
		{
			return Cache[776] ?? LoadText(776, 25568, 34);
		}

		public static string CachedText777()
		{
			// 25602 plus 43 gives 25645 for CachedText778. Entries 777 and 778, with spans of 43
			// and 41, are among the longer ones near the start of the run.
			return Cache[777] ?? LoadText(777, 25602, 43);
		}

		public static string CachedText778()
		{
			return Cache[778] ?? LoadText(778, 25645, 41);
		}

		public static string CachedText779()
		{
			// Span 23 runs from 25686 to 25709, and 780 picks up there.
			return Cache[779] ?? LoadText(779, 25686, 23);
		}

		public static string CachedText780()
		{
			return Cache[780] ?? LoadText(780, 25709, 27);
		}

		public static string CachedText781()
		{
			return Cache[781] ?? LoadText(781, 25736, 28);
		}

		public static string CachedText782()
		{
			// 782 starts at 25764, which is 781's start of 25736 plus its span of 28.
			return Cache[782] ?? LoadText(782, 25764, 33);
		}

		public static string CachedText783()
		{
			return Cache[783] ?? LoadText(783, 25797, 34);
		}

		public static string CachedText784()
		{
			// Entries 784 and 785 both span 38, so their starts step evenly: 25831, 25869, then
			// 25907 for 786.
			return Cache[784] ?? LoadText(784, 25831, 38);
		}

		public static string CachedText785()
		{
			return Cache[785] ?? LoadText(785, 25869, 38);
		}

		public static string CachedText786()
		{
			return Cache[786] ?? LoadText(786, 25907, 28);
		}

		public static string CachedText787()
		{
			// Span 20 covers 25935 up to 25955, where 788 begins.
			return Cache[787] ?? LoadText(787, 25935, 20);
		}

		public static string CachedText788()
		{
			return Cache[788] ?? LoadText(788, 25955, 24);
		}

		public static string CachedText789()
		{
			return Cache[789] ?? LoadText(789, 25979, 25);
		}

		public static string CachedText790()
		{
			// 26004 plus 26 gives 26030, the start of 791.
			return Cache[790] ?? LoadText(790, 26004, 26);
		}

		public static string CachedText791()
		{
			return Cache[791] ?? LoadText(791, 26030, 20);
		}

		public static string CachedText792()
		{
			return Cache[792] ?? LoadText(792, 26050, 32);
		}

		public static string CachedText793()
		{
			return Cache[793] ?? LoadText(793, 26082, 39);
		}

		public static string CachedText794()
		{
			// Span 50 is the longest so far in the run. It ends at 26171, the start of 795.
			return Cache[794] ?? LoadText(794, 26121, 50);
		}

		public static string CachedText795()
		{
			return Cache[795] ?? LoadText(795, 26171, 34);
		}

		public static string CachedText796()
		{
			return Cache[796] ?? LoadText(796, 26205, 28);
		}

		public static string CachedText797()
		{
			return Cache[797] ?? LoadText(797, 26233, 27);
		}

		public static string CachedText798()
		{
			// 26260 plus 35 gives 26295, the start passed by CachedText799.
			return Cache[798] ?? LoadText(798, 26260, 35);
		}

		public static string CachedText799()
		{
			return Cache[799] ?? LoadText(799, 26295, 34);
		}

		public static string CachedText800()
		{
			// Index 800 starts at 26329. Subtracting 750's start of 24795 leaves 1534 units, which
			// is the sum of the fifty spans for 750 through 799.
			return Cache[800] ?? LoadText(800, 26329, 40);
		}

		public static string CachedText801()
		{
			return Cache[801] ?? LoadText(801, 26369, 34);
		}

		public static string CachedText802()
		{
			return Cache[802] ?? LoadText(802, 26403, 38);
		}

		public static string CachedText803()
		{
			// Span 39 from 26441 ends at 26480, the start of 804.
			return Cache[803] ?? LoadText(803, 26441, 39);
		}

		public static string CachedText804()
		{
			return Cache[804] ?? LoadText(804, 26480, 32);
		}

		public static string CachedText805()
		{
			return Cache[805] ?? LoadText(805, 26512, 40);
		}

		public static string CachedText806()
		{
			// 26552 plus 35 lands on 26587, the start of 807.
			return Cache[806] ?? LoadText(806, 26552, 35);
		}

		public static string CachedText807()
		{
			return Cache[807] ?? LoadText(807, 26587, 43);
		}

		public static string CachedText808()
		{
			return Cache[808] ?? LoadText(808, 26630, 35);
		}

		public static string CachedText809()
		{
			// 26665 plus 47 gives 26712 for 810. The pattern of spans repeats next: 811 has the
			// same span of 47, and 812 has 810's span of 41.
			return Cache[809] ?? LoadText(809, 26665, 47);
		}

		public static string CachedText810()
		{
			return Cache[810] ?? LoadText(810, 26712, 41);
		}

		public static string CachedText811()
		{
			return Cache[811] ?? LoadText(811, 26753, 47);
		}

		public static string CachedText812()
		{
			return Cache[812] ?? LoadText(812, 26800, 41);
		}

		public static string CachedText813()
		{
			// Span 31 from 26841 ends at 26872, the start of 814.
			return Cache[813] ?? LoadText(813, 26841, 31);
		}

		public static string CachedText814()
		{
			return Cache[814] ?? LoadText(814, 26872, 39);
		}

		public static string CachedText815()
		{
			return Cache[815] ?? LoadText(815, 26911, 26);
		}

		public static string CachedText816()
		{
			return Cache[816] ?? LoadText(816, 26937, 32);
		}

		public static string CachedText817()
		{
			// 26969 plus 31 is 27000, exactly where 818 starts.
			return Cache[817] ?? LoadText(817, 26969, 31);
		}

		public static string CachedText818()
		{
			return Cache[818] ?? LoadText(818, 27000, 37);
		}

		public static string CachedText819()
		{
			// Span 45 from 27037 ends at 27082, matching 820's start.
			return Cache[819] ?? LoadText(819, 27037, 45);
		}

		public static string CachedText820()
		{
			return Cache[820] ?? LoadText(820, 27082, 36);
		}

		public static string CachedText821()
		{
			return Cache[821] ?? LoadText(821, 27118, 40);
		}

		public static string CachedText822()
		{
			return Cache[822] ?? LoadText(822, 27158, 29);
		}

		/// <summary>
		/// Checking the slot and loading it are separate steps. Two callers that both find
		/// Cache[823] null will therefore each call LoadText for index 823.
		/// </summary>
		public static string CachedText823()
		{
			return Cache[823] ?? LoadText(823, 27187, 35);
		}

		public static string CachedText824()
		{
			return Cache[824] ?? LoadText(824, 27222, 34);
		}

		public static string CachedText825()
		{
			return Cache[825] ?? LoadText(825, 27256, 31);
		}

		public static string CachedText826()
		{
			// Entries 825, 826 and 827 all span 31, so their starts step evenly: 27256, 27287,
			// 27318, and then 27349 for 828.
			return Cache[826] ?? LoadText(826, 27287, 31);
		}

		public static string CachedText827()
		{
			return Cache[827] ?? LoadText(827, 27318, 31);
		}

		public static string CachedText828()
		{
			return Cache[828] ?? LoadText(828, 27349, 25);
		}

		public static string CachedText829()
		{
			return Cache[829] ?? LoadText(829, 27374, 39);
		}

		public static string CachedText830()
		{
			return Cache[830] ?? LoadText(830, 27413, 33);
		}

		public static string CachedText831()
		{
			return Cache[831] ?? LoadText(831, 27446, 35);
		}

		public static string CachedText832()
		{
			// Spans alternate between 29 and 35 from 832 to 834, moving the starts from 27481 to
			// 27510, then 27545, then 27574.
			return Cache[832] ?? LoadText(832, 27481, 29);
		}

		public static string CachedText833()
		{
			return Cache[833] ?? LoadText(833, 27510, 35);
		}

		public static string CachedText834()
		{
			return Cache[834] ?? LoadText(834, 27545, 29);
		}

		public static string CachedText835()
		{
			return Cache[835] ?? LoadText(835, 27574, 36);
		}

		public static string CachedText836()
		{
			return Cache[836] ?? LoadText(836, 27610, 30);
		}

		public static string CachedText837()
		{
			// 27640 plus 28 gives 27668, the start of 838.
			return Cache[837] ?? LoadText(837, 27640, 28);
		}

		public static string CachedText838()
		{
			return Cache[838] ?? LoadText(838, 27668, 32);
		}

		public static string CachedText839()
		{
			return Cache[839] ?? LoadText(839, 27700, 19);
		}

		public static string CachedText840()
		{
			return Cache[840] ?? LoadText(840, 27719, 33);
		}

		public static string CachedText841()
		{
			// Span 7 is one of the shortest in the run. 27752 plus 7 is 27759, so CachedText842
			// begins only seven units later.
			return Cache[841] ?? LoadText(841, 27752, 7);
		}

		public static string CachedText842()
		{
			return Cache[842] ?? LoadText(842, 27759, 25);
		}

		public static string CachedText843()
		{
			return Cache[843] ?? LoadText(843, 27784, 34);
		}

		public static string CachedText844()
		{
			// Span 29 from 27818 ends at 27847, the start of 845.
			return Cache[844] ?? LoadText(844, 27818, 29);
		}

		public static string CachedText845()
		{
			return Cache[845] ?? LoadText(845, 27847, 25);
		}

		public static string CachedText846()
		{
			return Cache[846] ?? LoadText(846, 27872, 26);
		}

		public static string CachedText847()
		{
			return Cache[847] ?? LoadText(847, 27898, 28);
		}

		public static string CachedText848()
		{
			return Cache[848] ?? LoadText(848, 27926, 21);
		}

		public static string CachedText849()
		{
			return Cache[849] ?? LoadText(849, 27947, 25);
		}

		public static string CachedText850()
		{
			return Cache[850] ?? LoadText(850, 27972, 28);
		}

		public static string CachedText851()
		{
			// This entry starts at 28000, which is 850's start of 27972 plus its span of 28. It
			// also spans 28 itself, reaching 28028.
			return Cache[851] ?? LoadText(851, 28000, 28);
		}

		public static string CachedText852()
		{
			return Cache[852] ?? LoadText(852, 28028, 25);
		}

		public static string CachedText853()
		{
			return Cache[853] ?? LoadText(853, 28053, 24);
		}

		public static string CachedText854()
		{
			return Cache[854] ?? LoadText(854, 28077, 26);
		}

		public static string CachedText855()
		{
			return Cache[855] ?? LoadText(855, 28103, 28);
		}

		public static string CachedText856()
		{
			// 28131 plus 27 gives 28158, the start used by 857.
			return Cache[856] ?? LoadText(856, 28131, 27);
		}

		public static string CachedText857()
		{
			return Cache[857] ?? LoadText(857, 28158, 22);
		}

		public static string CachedText858()
		{
			return Cache[858] ?? LoadText(858, 28180, 28);
		}

		public static string CachedText859()
		{
			return Cache[859] ?? LoadText(859, 28208, 21);
		}

		public static string CachedText860()
		{
			// Span 22 from 28229 ends at 28251, the start of 861.
			return Cache[860] ?? LoadText(860, 28229, 22);
		}

		public static string CachedText861()
		{
			return Cache[861] ?? LoadText(861, 28251, 24);
		}

		public static string CachedText862()
		{
			return Cache[862] ?? LoadText(862, 28275, 31);
		}

		public static string CachedText863()
		{
			return Cache[863] ?? LoadText(863, 28306, 23);
		}

		public static string CachedText864()
		{
			return Cache[864] ?? LoadText(864, 28329, 25);
		}

		public static string CachedText865()
		{
			return Cache[865] ?? LoadText(865, 28354, 29);
		}

		public static string CachedText866()
		{
			// 28383 plus 26 lands on 28409, where 867 begins.
			return Cache[866] ?? LoadText(866, 28383, 26);
		}

		public static string CachedText867()
		{
			return Cache[867] ?? LoadText(867, 28409, 36);
		}

		public static string CachedText868()
		{
			return Cache[868] ?? LoadText(868, 28445, 34);
		}

		public static string CachedText869()
		{
			return Cache[869] ?? LoadText(869, 28479, 27);
		}

		public static string CachedText870()
		{
			return Cache[870] ?? LoadText(870, 28506, 25);
		}

		public static string CachedText871()
		{
			return Cache[871] ?? LoadText(871, 28531, 33);
		}

		public static string CachedText872()
		{
			// Span 18 runs from 28564 to 28582, which is 873's start.
			return Cache[872] ?? LoadText(872, 28564, 18);
		}

		public static string CachedText873()
		{
			return Cache[873] ?? LoadText(873, 28582, 26);
		}

		public static string CachedText874()
		{
			return Cache[874] ?? LoadText(874, 28608, 32);
		}

		public static string CachedText875()
		{
			return Cache[875] ?? LoadText(875, 28640, 33);
		}

		public static string CachedText876()
		{
			// 28673 plus 33 gives 28706. This matches 875's span of 33 just before it.
			return Cache[876] ?? LoadText(876, 28673, 33);
		}

		public static string CachedText877()
		{
			return Cache[877] ?? LoadText(877, 28706, 23);
		}

		public static string CachedText878()
		{
			return Cache[878] ?? LoadText(878, 28729, 35);
		}

		public static string CachedText879()
		{
			return Cache[879] ?? LoadText(879, 28764, 35);
		}

		public static string CachedText880()
		{
			return Cache[880] ?? LoadText(880, 28799, 38);
		}

		public static string CachedText881()
		{
			return Cache[881] ?? LoadText(881, 28837, 36);
		}

		public static string CachedText882()
		{
			// Span 14 is short: 28873 plus 14 is 28887, the start of 883.
			return Cache[882] ?? LoadText(882, 28873, 14);
		}

		public static string CachedText883()
		{
			return Cache[883] ?? LoadText(883, 28887, 31);
		}

		public static string CachedText884()
		{
			return Cache[884] ?? LoadText(884, 28918, 26);
		}

		public static string CachedText885()
		{
			return Cache[885] ?? LoadText(885, 28944, 21);
		}

		public static string CachedText886()
		{
			// Span 12 covers 28965 to 28977, where CachedText887 starts.
			return Cache[886] ?? LoadText(886, 28965, 12);
		}

		public static string CachedText887()
		{
			return Cache[887] ?? LoadText(887, 28977, 27);
		}

		public static string CachedText888()
		{
			return Cache[888] ?? LoadText(888, 29004, 29);
		}

		public static string CachedText889()
		{
			return Cache[889] ?? LoadText(889, 29033, 31);
		}

		public static string CachedText890()
		{
			return Cache[890] ?? LoadText(890, 29064, 19);
		}

		public static string CachedText891()
		{
			// 29083 plus 21 gives 29104, the start of 892.
			return Cache[891] ?? LoadText(891, 29083, 21);
		}

		public static string CachedText892()
		{
			return Cache[892] ?? LoadText(892, 29104, 18);
		}

		public static string CachedText893()
		{
			return Cache[893] ?? LoadText(893, 29122, 39);
		}

		public static string CachedText894()
		{
			return Cache[894] ?? LoadText(894, 29161, 41);
		}

		public static string CachedText895()
		{
			return Cache[895] ?? LoadText(895, 29202, 43);
		}

		public static string CachedText896()
		{
			return Cache[896] ?? LoadText(896, 29245, 46);
		}

		public static string CachedText897()
		{
			return Cache[897] ?? LoadText(897, 29291, 48);
		}

		public static string CachedText898()
		{
			// This entry ends a rising sequence of spans that starts at 893: 39, 41, 43, 46, 48
			// and 50. It finishes at 29389, and 899 drops back to a span of 34.
			return Cache[898] ?? LoadText(898, 29339, 50);
		}

		public static string CachedText899()
		{
			return Cache[899] ?? LoadText(899, 29389, 34);
		}

		public static string CachedText900()
		{
			// 800 starts at 26329 and 900 at 29423, so those hundred entries take 3094 units, just
			// under 31 each on average.
			return Cache[900] ?? LoadText(900, 29423, 32);
		}

		public static string CachedText901()
		{
			return Cache[901] ?? LoadText(901, 29455, 20);
		}

		public static string CachedText902()
		{
			return Cache[902] ?? LoadText(902, 29475, 24);
		}

		public static string CachedText903()
		{
			return Cache[903] ?? LoadText(903, 29499, 37);
		}

		public static string CachedText904()
		{
			return Cache[904] ?? LoadText(904, 29536, 21);
		}

		public static string CachedText905()
		{
			return Cache[905] ?? LoadText(905, 29557, 28);
		}

		public static string CachedText906()
		{
			// Span 40 from 29585 ends at 29625, the start of 907.
			return Cache[906] ?? LoadText(906, 29585, 40);
		}

		public static string CachedText907()
		{
			return Cache[907] ?? LoadText(907, 29625, 28);
		}

		public static string CachedText908()
		{
			return Cache[908] ?? LoadText(908, 29653, 24);
		}

		public static string CachedText909()
		{
			return Cache[909] ?? LoadText(909, 29677, 29);
		}

		public static string CachedText910()
		{
			return Cache[910] ?? LoadText(910, 29706, 30);
		}

		public static string CachedText911()
		{
			return Cache[911] ?? LoadText(911, 29736, 28);
		}

		public static string CachedText912()
		{
			return Cache[912] ?? LoadText(912, 29764, 27);
		}

		public static string CachedText913()
		{
			// 29791 plus 18 gives 29809, where 914 starts.
			return Cache[913] ?? LoadText(913, 29791, 18);
		}

		public static string CachedText914()
		{
			return Cache[914] ?? LoadText(914, 29809, 25);
		}

		public static string CachedText915()
		{
			return Cache[915] ?? LoadText(915, 29834, 25);
		}

		public static string CachedText916()
		{
			return Cache[916] ?? LoadText(916, 29859, 27);
		}

		public static string CachedText917()
		{
			return Cache[917] ?? LoadText(917, 29886, 29);
		}

		public static string CachedText918()
		{
			return Cache[918] ?? LoadText(918, 29915, 23);
		}

		public static string CachedText919()
		{
			return Cache[919] ?? LoadText(919, 29938, 24);
		}

		public static string CachedText920()
		{
			// Span 35 from 29962 reaches 29997, the start passed by 921.
			return Cache[920] ?? LoadText(920, 29962, 35);
		}

		public static string CachedText921()
		{
			return Cache[921] ?? LoadText(921, 29997, 25);
		}

		public static string CachedText922()
		{
			return Cache[922] ?? LoadText(922, 30022, 22);
		}

		public static string CachedText923()
		{
			return Cache[923] ?? LoadText(923, 30044, 29);
		}

		public static string CachedText924()
		{
			return Cache[924] ?? LoadText(924, 30073, 31);
		}

		public static string CachedText925()
		{
			return Cache[925] ?? LoadText(925, 30104, 33);
		}

		public static string CachedText926()
		{
			return Cache[926] ?? LoadText(926, 30137, 35);
		}

		public static string CachedText927()
		{
			// Span 4 is the smallest in the run. 30172 plus 4 is 30176, where 928 starts, so even
			// this short entry needs its own start and span kept in step with its neighbors.
			return Cache[927] ?? LoadText(927, 30172, 4);
		}

		public static string CachedText928()
		{
			return Cache[928] ?? LoadText(928, 30176, 26);
		}

		public static string CachedText929()
		{
			return Cache[929] ?? LoadText(929, 30202, 31);
		}

		public static string CachedText930()
		{
			// 30233 plus 40 lands on 30273, the start of 931.
			return Cache[930] ?? LoadText(930, 30233, 40);
		}

		public static string CachedText931()
		{
			return Cache[931] ?? LoadText(931, 30273, 41);
		}

		public static string CachedText932()
		{
			return Cache[932] ?? LoadText(932, 30314, 34);
		}

		public static string CachedText933()
		{
			return Cache[933] ?? LoadText(933, 30348, 33);
		}

		public static string CachedText934()
		{
			return Cache[934] ?? LoadText(934, 30381, 35);
		}

		public static string CachedText935()
		{
			return Cache[935] ?? LoadText(935, 30416, 25);
		}

		public static string CachedText936()
		{
			return Cache[936] ?? LoadText(936, 30441, 26);
		}

		public static string CachedText937()
		{
			// Span 40 from 30467 ends at 30507, which is 938's start.
			return Cache[937] ?? LoadText(937, 30467, 40);
		}

		public static string CachedText938()
		{
			return Cache[938] ?? LoadText(938, 30507, 33);
		}

		public static string CachedText939()
		{
			return Cache[939] ?? LoadText(939, 30540, 39);
		}

		public static string CachedText940()
		{
			return Cache[940] ?? LoadText(940, 30579, 32);
		}

		public static string CachedText941()
		{
			return Cache[941] ?? LoadText(941, 30611, 39);
		}

		public static string CachedText942()
		{
			return Cache[942] ?? LoadText(942, 30650, 32);
		}

		public static string CachedText943()
		{
			return Cache[943] ?? LoadText(943, 30682, 35);
		}

		public static string CachedText944()
		{
			return Cache[944] ?? LoadText(944, 30717, 39);
		}

		public static string CachedText945()
		{
			// 30756 plus 49 gives 30805, the start of 946.
			return Cache[945] ?? LoadText(945, 30756, 49);
		}

		public static string CachedText946()
		{
			return Cache[946] ?? LoadText(946, 30805, 43);
		}

		public static string CachedText947()
		{
			return Cache[947] ?? LoadText(947, 30848, 29);
		}

		public static string CachedText948()
		{
			return Cache[948] ?? LoadText(948, 30877, 28);
		}

		public static string CachedText949()
		{
			return Cache[949] ?? LoadText(949, 30905, 32);
		}

		public static string CachedText950()
		{
			return Cache[950] ?? LoadText(950, 30937, 31);
		}

		public static string CachedText951()
		{
			return Cache[951] ?? LoadText(951, 30968, 31);
		}

		public static string CachedText952()
		{
			// Span 51 from 30999 ends at 31050, where CachedText953 starts.
			return Cache[952] ?? LoadText(952, 30999, 51);
		}

		public static string CachedText953()
		{
			return Cache[953] ?? LoadText(953, 31050, 42);
		}

		public static string CachedText954()
		{
			return Cache[954] ?? LoadText(954, 31092, 45);
		}

		public static string CachedText955()
		{
			return Cache[955] ?? LoadText(955, 31137, 26);
		}

		public static string CachedText956()
		{
			return Cache[956] ?? LoadText(956, 31163, 30);
		}

		public static string CachedText957()
		{
			return Cache[957] ?? LoadText(957, 31193, 22);
		}

		public static string CachedText958()
		{
			return Cache[958] ?? LoadText(958, 31215, 26);
		}

		public static string CachedText959()
		{
			// 31241 plus 30 is 31271, the start of 960.
			return Cache[959] ?? LoadText(959, 31241, 30);
		}

		public static string CachedText960()
		{
			return Cache[960] ?? LoadText(960, 31271, 26);
		}

		public static string CachedText961()
		{
			return Cache[961] ?? LoadText(961, 31297, 44);
		}

		public static string CachedText962()
		{
			return Cache[962] ?? LoadText(962, 31341, 24);
		}

		public static string CachedText963()
		{
			return Cache[963] ?? LoadText(963, 31365, 33);
		}

		public static string CachedText964()
		{
			return Cache[964] ?? LoadText(964, 31398, 39);
		}

		public static string CachedText965()
		{
			return Cache[965] ?? LoadText(965, 31437, 33);
		}

		public static string CachedText966()
		{
			return Cache[966] ?? LoadText(966, 31470, 25);
		}

		public static string CachedText967()
		{
			return Cache[967] ?? LoadText(967, 31495, 45);
		}

		public static string CachedText968()
		{
			// Entries 968 and 969 have the longest spans in the run, 53 and 54. 31540 plus 53
			// gives 31593, and 31593 plus 54 gives 31647 for 970.
			return Cache[968] ?? LoadText(968, 31540, 53);
		}

		public static string CachedText969()
		{
			return Cache[969] ?? LoadText(969, 31593, 54);
		}

		public static string CachedText970()
		{
			return Cache[970] ?? LoadText(970, 31647, 47);
		}

		public static string CachedText971()
		{
			return Cache[971] ?? LoadText(971, 31694, 48);
		}

		public static string CachedText972()
		{
			return Cache[972] ?? LoadText(972, 31742, 50);
		}

		public static string CachedText973()
		{
			return Cache[973] ?? LoadText(973, 31792, 44);
		}

		public static string CachedText974()
		{
			// 31836 plus 30 gives 31866, where 975 begins.
			return Cache[974] ?? LoadText(974, 31836, 30);
		}

		public static string CachedText975()
		{
			return Cache[975] ?? LoadText(975, 31866, 20);
		}

		public static string CachedText976()
		{
			return Cache[976] ?? LoadText(976, 31886, 31);
		}

		public static string CachedText977()
		{
			return Cache[977] ?? LoadText(977, 31917, 30);
		}

		public static string CachedText978()
		{
			return Cache[978] ?? LoadText(978, 31947, 37);
		}

		public static string CachedText979()
		{
			// Span 41 from 31984 ends at 32025, the start of 980.
			return Cache[979] ?? LoadText(979, 31984, 41);
		}

		public static string CachedText980()
		{
			return Cache[980] ?? LoadText(980, 32025, 22);
		}

		public static string CachedText981()
		{
			return Cache[981] ?? LoadText(981, 32047, 24);
		}

		public static string CachedText982()
		{
			return Cache[982] ?? LoadText(982, 32071, 28);
		}

		public static string CachedText983()
		{
			return Cache[983] ?? LoadText(983, 32099, 20);
		}

		public static string CachedText984()
		{
			// Entries 983, 984 and 985 each span 20, so the starts step from 32099 to 32119, then
			// 32139, then 32159.
			return Cache[984] ?? LoadText(984, 32119, 20);
		}

		public static string CachedText985()
		{
			return Cache[985] ?? LoadText(985, 32139, 20);
		}

		public static string CachedText986()
		{
			return Cache[986] ?? LoadText(986, 32159, 28);
		}

		public static string CachedText987()
		{
			return Cache[987] ?? LoadText(987, 32187, 22);
		}

		public static string CachedText988()
		{
			return Cache[988] ?? LoadText(988, 32209, 23);
		}

		public static string CachedText989()
		{
			// Span 10 covers 32232 to 32242, the start of 990.
			return Cache[989] ?? LoadText(989, 32232, 10);
		}

		public static string CachedText990()
		{
			return Cache[990] ?? LoadText(990, 32242, 43);
		}

		public static string CachedText991()
		{
			return Cache[991] ?? LoadText(991, 32285, 37);
		}

		public static string CachedText992()
		{
			return Cache[992] ?? LoadText(992, 32322, 35);
		}

		public static string CachedText993()
		{
			return Cache[993] ?? LoadText(993, 32357, 25);
		}

		public static string CachedText994()
		{
			return Cache[994] ?? LoadText(994, 32382, 26);
		}

		public static string CachedText995()
		{
			// 32408 plus 29 gives 32437, where 996 starts.
			return Cache[995] ?? LoadText(995, 32408, 29);
		}

		public static string CachedText996()
		{
			return Cache[996] ?? LoadText(996, 32437, 38);
		}

		public static string CachedText997()
		{
			return Cache[997] ?? LoadText(997, 32475, 34);
		}

		public static string CachedText998()
		{
			return Cache[998] ?? LoadText(998, 32509, 32);
		}

		public static string CachedText999()
		{
			return Cache[999] ?? LoadText(999, 32541, 36);
		}

		/// <summary>
		/// From here the method names and index literals have four digits. The pattern stays the
		/// same: Cache[1000] is checked, and on null LoadText gets index 1000 with start 32577.
		/// </summary>
		public static string CachedText1000()
		{
			// 900 starts at 29423 and 1000 at 32577, so that hundred entries spans 3154 units.
			return Cache[1000] ?? LoadText(1000, 32577, 31);
		}

		public static string CachedText1001()
		{
			return Cache[1001] ?? LoadText(1001, 32608, 37);
		}

		public static string CachedText1002()
		{
			return Cache[1002] ?? LoadText(1002, 32645, 35);
		}

		public static string CachedText1003()
		{
			return Cache[1003] ?? LoadText(1003, 32680, 33);
		}

		public static string CachedText1004()
		{
			return Cache[1004] ?? LoadText(1004, 32713, 37);
		}

		public static string CachedText1005()
		{
			return Cache[1005] ?? LoadText(1005, 32750, 28);
		}

		public static string CachedText1006()
		{
			return Cache[1006] ?? LoadText(1006, 32778, 35);
		}

		public static string CachedText1007()
		{
			// 32813 plus 34 gives 32847, the start of 1008.
			return Cache[1007] ?? LoadText(1007, 32813, 34);
		}

		public static string CachedText1008()
		{
			return Cache[1008] ?? LoadText(1008, 32847, 28);
		}

		public static string CachedText1009()
		{
			return Cache[1009] ?? LoadText(1009, 32875, 38);
		}

		public static string CachedText1010()
		{
			return Cache[1010] ?? LoadText(1010, 32913, 31);
		}

		public static string CachedText1011()
		{
			return Cache[1011] ?? LoadText(1011, 32944, 43);
		}

		public static string CachedText1012()
		{
			return Cache[1012] ?? LoadText(1012, 32987, 37);
		}

		public static string CachedText1013()
		{
			// Span 42 from 33024 ends at 33066, matching 1014's start.
			return Cache[1013] ?? LoadText(1013, 33024, 42);
		}

		public static string CachedText1014()
		{
			return Cache[1014] ?? LoadText(1014, 33066, 35);
		}

		public static string CachedText1015()
		{
			return Cache[1015] ?? LoadText(1015, 33101, 25);
		}

		public static string CachedText1016()
		{
			return Cache[1016] ?? LoadText(1016, 33126, 27);
		}

		public static string CachedText1017()
		{
			return Cache[1017] ?? LoadText(1017, 33153, 38);
		}

		public static string CachedText1018()
		{
			return Cache[1018] ?? LoadText(1018, 33191, 39);
		}

		public static string CachedText1019()
		{
			// 33230 plus 39 lands on 33269. Entries 1018 and 1019 both span 39.
			return Cache[1019] ?? LoadText(1019, 33230, 39);
		}

		public static string CachedText1020()
		{
			return Cache[1020] ?? LoadText(1020, 33269, 35);
		}

		public static string CachedText1021()
		{
			return Cache[1021] ?? LoadText(1021, 33304, 37);
		}

		public static string CachedText1022()
		{
			return Cache[1022] ?? LoadText(1022, 33341, 35);
		}

		public static string CachedText1023()
		{
			return Cache[1023] ?? LoadText(1023, 33376, 35);
		}

		public static string CachedText1024()
		{
			// Span 47 from 33411 ends at 33458, the start of 1025.
			return Cache[1024] ?? LoadText(1024, 33411, 47);
		}

		public static string CachedText1025()
		{
			return Cache[1025] ?? LoadText(1025, 33458, 44);
		}

		public static string CachedText1026()
		{
			return Cache[1026] ?? LoadText(1026, 33502, 46);
		}

		public static string CachedText1027()
		{
			// 33548 plus 48 gives 33596, where 1028 starts.
			return Cache[1027] ?? LoadText(1027, 33548, 48);
		}

		public static string CachedText1028()
		{
			return Cache[1028] ?? LoadText(1028, 33596, 28);
		}

		public static string CachedText1029()
		{
			return Cache[1029] ?? LoadText(1029, 33624, 29);
		}

		public static string CachedText1030()
		{
			return Cache[1030] ?? LoadText(1030, 33653, 31);
		}

		public static string CachedText1031()
		{
			return Cache[1031] ?? LoadText(1031, 33684, 25);
		}

		public static string CachedText1032()
		{
			return Cache[1032] ?? LoadText(1032, 33709, 37);
		}

		public static string CachedText1033()
		{
			// Span 44 from 33746 ends at 33790, the start of 1034.
			return Cache[1033] ?? LoadText(1033, 33746, 44);
		}

		public static string CachedText1034()
		{
			return Cache[1034] ?? LoadText(1034, 33790, 38);
		}

		public static string CachedText1035()
		{
			return Cache[1035] ?? LoadText(1035, 33828, 29);
		}

		public static string CachedText1036()
		{
			return Cache[1036] ?? LoadText(1036, 33857, 23);
		}

		public static string CachedText1037()
		{
			return Cache[1037] ?? LoadText(1037, 33880, 26);
		}

		public static string CachedText1038()
		{
			return Cache[1038] ?? LoadText(1038, 33906, 33);
		}

		public static string CachedText1039()
		{
			return Cache[1039] ?? LoadText(1039, 33939, 38);
		}

		public static string CachedText1040()
		{
			return Cache[1040] ?? LoadText(1040, 33977, 41);
		}

		public static string CachedText1041()
		{
			// 34018 plus 45 gives 34063, the start used by 1042.
			return Cache[1041] ?? LoadText(1041, 34018, 45);
		}

		public static string CachedText1042()
		{
			return Cache[1042] ?? LoadText(1042, 34063, 43);
		}

		public static string CachedText1043()
		{
			return Cache[1043] ?? LoadText(1043, 34106, 41);
		}

		public static string CachedText1044()
		{
			return Cache[1044] ?? LoadText(1044, 34147, 23);
		}

		public static string CachedText1045()
		{
			return Cache[1045] ?? LoadText(1045, 34170, 24);
		}

		public static string CachedText1046()
		{
			return Cache[1046] ?? LoadText(1046, 34194, 21);
		}

		public static string CachedText1047()
		{
			return Cache[1047] ?? LoadText(1047, 34215, 35);
		}

		public static string CachedText1048()
		{
			return Cache[1048] ?? LoadText(1048, 34250, 41);
		}

		public static string CachedText1049()
		{
			return Cache[1049] ?? LoadText(1049, 34291, 26);
		}

		public static string CachedText1050()
		{
			// Span 30 from 34317 reaches 34347, where 1051 begins.
			return Cache[1050] ?? LoadText(1050, 34317, 30);
		}

		public static string CachedText1051()
		{
			return Cache[1051] ?? LoadText(1051, 34347, 19);
		}

		public static string CachedText1052()
		{
			return Cache[1052] ?? LoadText(1052, 34366, 25);
		}

		public static string CachedText1053()
		{
			return Cache[1053] ?? LoadText(1053, 34391, 26);
		}

		public static string CachedText1054()
		{
			return Cache[1054] ?? LoadText(1054, 34417, 35);
		}

		public static string CachedText1055()
		{
			return Cache[1055] ?? LoadText(1055, 34452, 26);
		}

		public static string CachedText1056()
		{
			return Cache[1056] ?? LoadText(1056, 34478, 29);
		}

		public static string CachedText1057()
		{
			return Cache[1057] ?? LoadText(1057, 34507, 26);
		}

		public static string CachedText1058()
		{
			return Cache[1058] ?? LoadText(1058, 34533, 30);
		}

		public static string CachedText1059()
		{
			// 34563 plus 35 gives 34598, the start of 1060.
			return Cache[1059] ?? LoadText(1059, 34563, 35);
		}

		public static string CachedText1060()
		{
			return Cache[1060] ?? LoadText(1060, 34598, 31);
		}

		public static string CachedText1061()
		{
			return Cache[1061] ?? LoadText(1061, 34629, 36);
		}

		public static string CachedText1062()
		{
			return Cache[1062] ?? LoadText(1062, 34665, 23);
		}

		public static string CachedText1063()
		{
			return Cache[1063] ?? LoadText(1063, 34688, 28);
		}

		public static string CachedText1064()
		{
			return Cache[1064] ?? LoadText(1064, 34716, 28);
		}

		public static string CachedText1065()
		{
			return Cache[1065] ?? LoadText(1065, 34744, 27);
		}

		public static string CachedText1066()
		{
			return Cache[1066] ?? LoadText(1066, 34771, 28);
		}

		public static string CachedText1067()
		{
			return Cache[1067] ?? LoadText(1067, 34799, 28);
		}

		public static string CachedText1068()
		{
			// Entries 1066, 1067 and 1068 all span 28, so the starts step from 34771 to 34799,
			// then 34827, then 34855 for 1069.
			return Cache[1068] ?? LoadText(1068, 34827, 28);
		}

		public static string CachedText1069()
		{
			return Cache[1069] ?? LoadText(1069, 34855, 38);
		}

		public static string CachedText1070()
		{
			return Cache[1070] ?? LoadText(1070, 34893, 34);
		}

		public static string CachedText1071()
		{
			return Cache[1071] ?? LoadText(1071, 34927, 26);
		}

		public static string CachedText1072()
		{
			return Cache[1072] ?? LoadText(1072, 34953, 29);
		}

		public static string CachedText1073()
		{
			return Cache[1073] ?? LoadText(1073, 34982, 30);
		}

		public static string CachedText1074()
		{
			return Cache[1074] ?? LoadText(1074, 35012, 35);
		}

		public static string CachedText1075()
		{
			return Cache[1075] ?? LoadText(1075, 35047, 31);
		}

		public static string CachedText1076()
		{
			return Cache[1076] ?? LoadText(1076, 35078, 36);
		}

		public static string CachedText1077()
		{
			// Span 40 from 35114 ends at 35154, the start of 1078.
			return Cache[1077] ?? LoadText(1077, 35114, 40);
		}

		public static string CachedText1078()
		{
			return Cache[1078] ?? LoadText(1078, 35154, 27);
		}

		public static string CachedText1079()
		{
			return Cache[1079] ?? LoadText(1079, 35181, 28);
		}

		public static string CachedText1080()
		{
			return Cache[1080] ?? LoadText(1080, 35209, 42);
		}

		public static string CachedText1081()
		{
			return Cache[1081] ?? LoadText(1081, 35251, 21);
		}

		public static string CachedText1082()
		{
			return Cache[1082] ?? LoadText(1082, 35272, 38);
		}

		public static string CachedText1083()
		{
			return Cache[1083] ?? LoadText(1083, 35310, 36);
		}

		public static string CachedText1084()
		{
			// 35346 plus 37 gives 35383, where 1085 starts.
			return Cache[1084] ?? LoadText(1084, 35346, 37);
		}

		public static string CachedText1085()
		{
			return Cache[1085] ?? LoadText(1085, 35383, 34);
		}

		public static string CachedText1086()
		{
			return Cache[1086] ?? LoadText(1086, 35417, 34);
		}

		public static string CachedText1087()
		{
			return Cache[1087] ?? LoadText(1087, 35451, 36);
		}

		public static string CachedText1088()
		{
			return Cache[1088] ?? LoadText(1088, 35487, 25);
		}

		public static string CachedText1089()
		{
			return Cache[1089] ?? LoadText(1089, 35512, 25);
		}

		public static string CachedText1090()
		{
			return Cache[1090] ?? LoadText(1090, 35537, 21);
		}

		public static string CachedText1091()
		{
			return Cache[1091] ?? LoadText(1091, 35558, 29);
		}

		public static string CachedText1092()
		{
			// Span 29 from 35587 ends at 35616. This matches 1091's span of 29 just before it.
			return Cache[1092] ?? LoadText(1092, 35587, 29);
		}

		public static string CachedText1093()
		{
			return Cache[1093] ?? LoadText(1093, 35616, 37);
		}

		public static string CachedText1094()
		{
			return Cache[1094] ?? LoadText(1094, 35653, 33);
		}

		public static string CachedText1095()
		{
			return Cache[1095] ?? LoadText(1095, 35686, 37);
		}

		public static string CachedText1096()
		{
			return Cache[1096] ?? LoadText(1096, 35723, 41);
		}

		public static string CachedText1097()
		{
			// 35764 plus 46 gives 35810, the start of 1098.
			return Cache[1097] ?? LoadText(1097, 35764, 46);
		}

		public static string CachedText1098()
		{
			return Cache[1098] ?? LoadText(1098, 35810, 44);
		}

		public static string CachedText1099()
		{
			return Cache[1099] ?? LoadText(1099, 35854, 49);
		}

		public static string CachedText1100()
		{
			// 1000 starts at 32577 and 1100 at 35903, so entries 1000 through 1099 take 3326
			// units.
			return Cache[1100] ?? LoadText(1100, 35903, 40);
		}

		public static string CachedText1101()
		{
			return Cache[1101] ?? LoadText(1101, 35943, 19);
		}

		public static string CachedText1102()
		{
			return Cache[1102] ?? LoadText(1102, 35962, 34);
		}

		public static string CachedText1103()
		{
			return Cache[1103] ?? LoadText(1103, 35996, 39);
		}

		public static string CachedText1104()
		{
			return Cache[1104] ?? LoadText(1104, 36035, 30);
		}

		public static string CachedText1105()
		{
			return Cache[1105] ?? LoadText(1105, 36065, 28);
		}

		public static string CachedText1106()
		{
			// Span 36 from 36093 ends at 36129, the start of 1107.
			return Cache[1106] ?? LoadText(1106, 36093, 36);
		}

		public static string CachedText1107()
		{
			return Cache[1107] ?? LoadText(1107, 36129, 32);
		}

		public static string CachedText1108()
		{
			return Cache[1108] ?? LoadText(1108, 36161, 30);
		}

		public static string CachedText1109()
		{
			return Cache[1109] ?? LoadText(1109, 36191, 28);
		}

		public static string CachedText1110()
		{
			return Cache[1110] ?? LoadText(1110, 36219, 32);
		}

		public static string CachedText1111()
		{
			return Cache[1111] ?? LoadText(1111, 36251, 25);
		}

		public static string CachedText1112()
		{
			return Cache[1112] ?? LoadText(1112, 36276, 30);
		}

		public static string CachedText1113()
		{
			// 36306 plus 30 gives 36336. Entries 1112 and 1113 both span 30.
			return Cache[1113] ?? LoadText(1113, 36306, 30);
		}

		public static string CachedText1114()
		{
			return Cache[1114] ?? LoadText(1114, 36336, 37);
		}

		public static string CachedText1115()
		{
			return Cache[1115] ?? LoadText(1115, 36373, 29);
		}

		public static string CachedText1116()
		{
			return Cache[1116] ?? LoadText(1116, 36402, 37);
		}

		public static string CachedText1117()
		{
			// This is the last entry: 36439 plus 36 ends at 36475. The whole run from 750
			// therefore covers 36475 minus 24795, which is 11680 units across 368 entries.
			return Cache[1117] ?? LoadText(1117, 36439, 36);
		}
	}
}

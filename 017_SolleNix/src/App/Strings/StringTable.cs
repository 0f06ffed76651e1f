/*
 * Returns fixed strings by number, one public static accessor for each index from 376 to 749, as
 * part of the partial StringTable class. Each accessor reads the Cache indexer at its own number
 * and returns that value when it is not null; only a null there leads to a call to asg with the
 * same number and two integers. Across neighbouring accessors the integers chain: the second
 * integer of one call equals the second plus third integer of the call before it. For example,
 * 12496 + 47 = 12543 links accessor 376 to accessor 377. Nothing in these accessors writes to
 * Cache.
 */
namespace App.Strings
{
	internal partial class StringTable
	{
		public static string GetString376()
		{
			// The ?? operator evaluates asg only when Cache[376] is null, so a non-null entry
			// returns at once. The second and third arguments here, 12496 + 47, give 12543, which
			// is the second argument used by accessor 377.
			return Cache[376] ?? asg(376, 12496, 47);
		}

		public static string GetString377()
		{
			// Here 12543 + 41 = 12584, which is where accessor 378 starts its second argument. The
			// chain holds only if no accessor is changed on its own.
			return Cache[377] ?? asg(377, 12543, 41);
		}

		public static string GetString378()
		{
			// Here 12584 + 30 = 12614, the second argument of accessor 379. Inserting a new
			// accessor between two others would need both neighbours' numbers to stay consistent
			// with this chain.
			return Cache[378] ?? asg(378, 12584, 30);
		}

		public static string GetString379()
		{
			return Cache[379] ?? asg(379, 12614, 37);
		}

		public static string GetString380()
		{
			// Here 12651 + 41 = 12692, carried into accessor 381. The number 380 appears twice,
			// once in the Cache index and once as asg's first argument, and the two must match.
			return Cache[380] ?? asg(380, 12651, 41);
		}

		public static string GetString381()
		{
			// Accessor 381 uses a third argument of 54, among the larger ones in this stretch, and
			// 12692 + 54 = 12746 gives the next accessor's second argument.
			return Cache[381] ?? asg(381, 12692, 54);
		}

		public static string GetString382()
		{
			return Cache[382] ?? asg(382, 12746, 42);
		}

		public static string GetString383()
		{
			return Cache[383] ?? asg(383, 12788, 37);
		}

		public static string GetString384()
		{
			return Cache[384] ?? asg(384, 12825, 42);
		}

		public static string GetString385()
		{
			return Cache[385] ?? asg(385, 12867, 48);
		}

		public static string GetString386()
		{
			// Accessor 386 reuses the third argument 48 from accessor 385. Equal third arguments
			// still move the chain forward: 12867 + 48 = 12915, and 12915 + 48 = 12963.
			return Cache[386] ?? asg(386, 12915, 48);
		}

		public static string GetString387()
		{
			return Cache[387] ?? asg(387, 12963, 38);
		}

		public static string GetString388()
		{
			// Here 13001 + 25 = 13026, the second argument of accessor 389. A wrong sum in one
			// accessor would not break the other accessors, because each passes its own literals.
			return Cache[388] ?? asg(388, 13001, 25);
		}

		public static string GetString389()
		{
			return Cache[389] ?? asg(389, 13026, 38);
		}

		public static string GetString390()
		{
			// Here 13064 + 40 = 13104, matching accessor 391. The first argument, 390, also picks
			// the Cache entry checked before asg is reached.
			return Cache[390] ?? asg(390, 13064, 40);
		}

		public static string GetString391()
		{
			return Cache[391] ?? asg(391, 13104, 36);
		}

		public static string GetString392()
		{
			return Cache[392] ?? asg(392, 13140, 40);
		}

		public static string GetString393()
		{
			return Cache[393] ?? asg(393, 13180, 44);
		}

		public static string GetString394()
		{
			// Here 13224 + 41 = 13265, which accessor 395 uses next. asg receives the same number,
			// 394, that indexes Cache.
			return Cache[394] ?? asg(394, 13224, 41);
		}

		public static string GetString395()
		{
			return Cache[395] ?? asg(395, 13265, 43);
		}

		public static string GetString396()
		{
			// Accessor 396 has a third argument of 52, and 13308 + 52 = 13360 gives accessor 397's
			// second argument.
			return Cache[396] ?? asg(396, 13308, 52);
		}

		public static string GetString397()
		{
			return Cache[397] ?? asg(397, 13360, 45);
		}

		public static string GetString398()
		{
			return Cache[398] ?? asg(398, 13405, 50);
		}

		public static string GetString399()
		{
			return Cache[399] ?? asg(399, 13455, 43);
		}

		public static string GetString400()
		{
			// Here 13498 + 53 = 13551, matching accessor 401. A Cache[400] that is not null
			// returns before these literals are used.
			return Cache[400] ?? asg(400, 13498, 53);
		}

		public static string GetString401()
		{
			return Cache[401] ?? asg(401, 13551, 44);
		}

		public static string GetString402()
		{
			return Cache[402] ?? asg(402, 13595, 43);
		}

		public static string GetString403()
		{
			return Cache[403] ?? asg(403, 13638, 41);
		}

		public static string GetString404()
		{
			// Here 13679 + 36 = 13715, the start value of accessor 405. Calls to accessor 404
			// never change the arguments: every call passes the same three literals.
			return Cache[404] ?? asg(404, 13679, 36);
		}

		public static string GetString405()
		{
			return Cache[405] ?? asg(405, 13715, 37);
		}

		public static string GetString406()
		{
			// Accessor 406 has a third argument of 32, and 13752 + 32 = 13784 is the second
			// argument of accessor 407.
			return Cache[406] ?? asg(406, 13752, 32);
		}

		public static string GetString407()
		{
			return Cache[407] ?? asg(407, 13784, 42);
		}

		public static string GetString408()
		{
			return Cache[408] ?? asg(408, 13826, 38);
		}

		public static string GetString409()
		{
			return Cache[409] ?? asg(409, 13864, 31);
		}

		public static string GetString410()
		{
			// Here 13895 + 36 = 13931, matching accessor 411. Index 410 is used twice in this
			// line, once for Cache and once for asg.
			return Cache[410] ?? asg(410, 13895, 36);
		}

		public static string GetString411()
		{
			return Cache[411] ?? asg(411, 13931, 38);
		}

		public static string GetString412()
		{
			return Cache[412] ?? asg(412, 13969, 43);
		}

		public static string GetString413()
		{
			return Cache[413] ?? asg(413, 14012, 37);
		}

		public static string GetString414()
		{
			// Here 14049 + 46 = 14095, carried into accessor 415, whose own third argument is 31.
			return Cache[414] ?? asg(414, 14049, 46);
		}

		public static string GetString415()
		{
			return Cache[415] ?? asg(415, 14095, 31);
		}

		public static string GetString416()
		{
			return Cache[416] ?? asg(416, 14126, 42);
		}

		public static string GetString417()
		{
			return Cache[417] ?? asg(417, 14168, 39);
		}

		public static string GetString418()
		{
			return Cache[418] ?? asg(418, 14207, 35);
		}

		public static string GetString419()
		{
			return Cache[419] ?? asg(419, 14242, 43);
		}

		public static string GetString420()
		{
			// Here 14285 + 47 = 14332, the second argument of accessor 421. The null check on
			// Cache[420] decides whether asg runs at all.
			return Cache[420] ?? asg(420, 14285, 47);
		}

		public static string GetString421()
		{
			return Cache[421] ?? asg(421, 14332, 46);
		}

		public static string GetString422()
		{
			return Cache[422] ?? asg(422, 14378, 45);
		}

		public static string GetString423()
		{
			return Cache[423] ?? asg(423, 14423, 40);
		}

		public static string GetString424()
		{
			// Here 14463 + 42 = 14505, which accessor 425 uses next. Because ?? short-circuits,
			// asg's arguments matter only on a null Cache entry.
			return Cache[424] ?? asg(424, 14463, 42);
		}

		public static string GetString425()
		{
			return Cache[425] ?? asg(425, 14505, 37);
		}

		public static string GetString426()
		{
			return Cache[426] ?? asg(426, 14542, 40);
		}

		public static string GetString427()
		{
			return Cache[427] ?? asg(427, 14582, 32);
		}

		public static string GetString428()
		{
			return Cache[428] ?? asg(428, 14614, 37);
		}

		public static string GetString429()
		{
			// Accessors 429 and 430 share the third argument 29: 14651 + 29 = 14680, and 14680 +
			// 29 = 14709.
			return Cache[429] ?? asg(429, 14651, 29);
		}

		public static string GetString430()
		{
			return Cache[430] ?? asg(430, 14680, 29);
		}

		public static string GetString431()
		{
			return Cache[431] ?? asg(431, 14709, 37);
		}

		public static string GetString432()
		{
			// Here 14746 + 22 = 14768, matching accessor 433. The third arguments from here to
			// accessor 455 stay between 18 and 34.
			return Cache[432] ?? asg(432, 14746, 22);
		}

		public static string GetString433()
		{
			return Cache[433] ?? asg(433, 14768, 27);
		}

		public static string GetString434()
		{
			return Cache[434] ?? asg(434, 14795, 25);
		}

		public static string GetString435()
		{
			// Here 14820 + 23 = 14843, the second argument of accessor 436. This accessor returns
			// asg's result directly, with no further handling here.
			return Cache[435] ?? asg(435, 14820, 23);
		}

		public static string GetString436()
		{
			return Cache[436] ?? asg(436, 14843, 31);
		}

		public static string GetString437()
		{
			return Cache[437] ?? asg(437, 14874, 32);
		}

		public static string GetString438()
		{
			return Cache[438] ?? asg(438, 14906, 31);
		}

		public static string GetString439()
		{
			return Cache[439] ?? asg(439, 14937, 30);
		}

		public static string GetString440()
		{
			// Here 14967 + 30 = 14997, which accessor 441 uses next. Cache[440] and asg(440, …)
			// both refer to number 440.
			return Cache[440] ?? asg(440, 14967, 30);
		}

		public static string GetString441()
		{
			return Cache[441] ?? asg(441, 14997, 25);
		}

		public static string GetString442()
		{
			return Cache[442] ?? asg(442, 15022, 33);
		}

		public static string GetString443()
		{
			return Cache[443] ?? asg(443, 15055, 32);
		}

		public static string GetString444()
		{
			// Here 15087 + 33 = 15120, matching accessor 445. Any change to 15087 here would need
			// the same change reflected in the preceding accessor's sum.
			return Cache[444] ?? asg(444, 15087, 33);
		}

		public static string GetString445()
		{
			return Cache[445] ?? asg(445, 15120, 34);
		}

		public static string GetString446()
		{
			return Cache[446] ?? asg(446, 15154, 23);
		}

		public static string GetString447()
		{
			// Accessors 446 and 447 both pass 23: 15154 + 23 = 15177, and 15177 + 23 = 15200.
			return Cache[447] ?? asg(447, 15177, 23);
		}

		public static string GetString448()
		{
			return Cache[448] ?? asg(448, 15200, 22);
		}

		public static string GetString449()
		{
			return Cache[449] ?? asg(449, 15222, 23);
		}

		public static string GetString450()
		{
			// Accessor 450 passes the third argument 18, one of the smaller ones in this file, and
			// 15245 + 18 = 15263 gives accessor 451's start.
			return Cache[450] ?? asg(450, 15245, 18);
		}

		public static string GetString451()
		{
			return Cache[451] ?? asg(451, 15263, 26);
		}

		public static string GetString452()
		{
			return Cache[452] ?? asg(452, 15289, 23);
		}

		public static string GetString453()
		{
			return Cache[453] ?? asg(453, 15312, 23);
		}

		public static string GetString454()
		{
			// Here 15335 + 22 = 15357, matching accessor 455. The result is whatever asg returns
			// when Cache[454] is null.
			return Cache[454] ?? asg(454, 15335, 22);
		}

		public static string GetString455()
		{
			return Cache[455] ?? asg(455, 15357, 23);
		}

		public static string GetString456()
		{
			// Accessor 456 passes a third argument of only 7, so the chain advances just 15380 + 7
			// = 15387 before accessor 457.
			return Cache[456] ?? asg(456, 15380, 7);
		}

		public static string GetString457()
		{
			// After the short step before it, accessor 457 goes back to a larger third argument of
			// 46, giving 15387 + 46 = 15433.
			return Cache[457] ?? asg(457, 15387, 46);
		}

		public static string GetString458()
		{
			return Cache[458] ?? asg(458, 15433, 42);
		}

		public static string GetString459()
		{
			return Cache[459] ?? asg(459, 15475, 34);
		}

		public static string GetString460()
		{
			return Cache[460] ?? asg(460, 15509, 43);
		}

		public static string GetString461()
		{
			return Cache[461] ?? asg(461, 15552, 45);
		}

		public static string GetString462()
		{
			// Here 15597 + 51 = 15648, the second argument of accessor 463. A non-null Cache[462]
			// bypasses these numbers entirely.
			return Cache[462] ?? asg(462, 15597, 51);
		}

		public static string GetString463()
		{
			return Cache[463] ?? asg(463, 15648, 27);
		}

		public static string GetString464()
		{
			return Cache[464] ?? asg(464, 15675, 38);
		}

		public static string GetString465()
		{
			return Cache[465] ?? asg(465, 15713, 37);
		}

		public static string GetString466()
		{
			// Here 15750 + 33 = 15783, matching accessor 467. Index 466 must agree between Cache
			// and asg's first argument.
			return Cache[466] ?? asg(466, 15750, 33);
		}

		public static string GetString467()
		{
			return Cache[467] ?? asg(467, 15783, 36);
		}

		public static string GetString468()
		{
			return Cache[468] ?? asg(468, 15819, 26);
		}

		public static string GetString469()
		{
			return Cache[469] ?? asg(469, 15845, 41);
		}

		public static string GetString470()
		{
			// Here 15886 + 32 = 15918, which accessor 471 uses next. This accessor has no branch
			// besides the null test that ?? makes.
			return Cache[470] ?? asg(470, 15886, 32);
		}

		public static string GetString471()
		{
			return Cache[471] ?? asg(471, 15918, 37);
		}

		public static string GetString472()
		{
			return Cache[472] ?? asg(472, 15955, 28);
		}

		public static string GetString473()
		{
			return Cache[473] ?? asg(473, 15983, 21);
		}

		public static string GetString474()
		{
			// Accessor 474 passes a third argument of 11, so 16004 + 11 = 16015 is the next
			// accessor's second argument.
			return Cache[474] ?? asg(474, 16004, 11);
		}

		public static string GetString475()
		{
			return Cache[475] ?? asg(475, 16015, 35);
		}

		public static string GetString476()
		{
			return Cache[476] ?? asg(476, 16050, 35);
		}

		public static string GetString477()
		{
			// Here 16085 + 46 = 16131, matching accessor 478. As with every accessor here, the
			// value returned is either Cache[477] or asg's result.
			return Cache[477] ?? asg(477, 16085, 46);
		}

		public static string GetString478()
		{
			return Cache[478] ?? asg(478, 16131, 30);
		}

		public static string GetString479()
		{
			return Cache[479] ?? asg(479, 16161, 41);
		}

		public static string GetString480()
		{
			// Here 16202 + 43 = 16245, which accessor 481 picks up. Index 480 appears in both
			// Cache and asg.
			return Cache[480] ?? asg(480, 16202, 43);
		}

		public static string GetString481()
		{
			return Cache[481] ?? asg(481, 16245, 45);
		}

		public static string GetString482()
		{
			return Cache[482] ?? asg(482, 16290, 49);
		}

		public static string GetString483()
		{
			return Cache[483] ?? asg(483, 16339, 29);
		}

		public static string GetString484()
		{
			// Here 16368 + 36 = 16404, matching accessor 485. The accessor reads Cache[484] before
			// any other work.
			return Cache[484] ?? asg(484, 16368, 36);
		}

		public static string GetString485()
		{
			return Cache[485] ?? asg(485, 16404, 35);
		}

		public static string GetString486()
		{
			// Accessor 486 passes 17, and 16439 + 17 = 16456 becomes the second argument of
			// accessor 487.
			return Cache[486] ?? asg(486, 16439, 17);
		}

		public static string GetString487()
		{
			return Cache[487] ?? asg(487, 16456, 30);
		}

		public static string GetString488()
		{
			return Cache[488] ?? asg(488, 16486, 36);
		}

		public static string GetString489()
		{
			return Cache[489] ?? asg(489, 16522, 30);
		}

		public static string GetString490()
		{
			// Here 16552 + 29 = 16581, matching accessor 491. No state is changed by this accessor
			// itself.
			return Cache[490] ?? asg(490, 16552, 29);
		}

		public static string GetString491()
		{
			return Cache[491] ?? asg(491, 16581, 35);
		}

		public static string GetString492()
		{
			return Cache[492] ?? asg(492, 16616, 48);
		}

		public static string GetString493()
		{
			return Cache[493] ?? asg(493, 16664, 41);
		}

		public static string GetString494()
		{
			return Cache[494] ?? asg(494, 16705, 49);
		}

		public static string GetString495()
		{
			// Here 16754 + 54 = 16808, the start of accessor 496. This is one of the larger third
			// arguments in this stretch.
			return Cache[495] ?? asg(495, 16754, 54);
		}

		public static string GetString496()
		{
			// Accessor 496 passes 56, the largest third argument in the accessors from 376 to 749,
			// and 16808 + 56 = 16864 carries into accessor 497.
			return Cache[496] ?? asg(496, 16808, 56);
		}

		public static string GetString497()
		{
			return Cache[497] ?? asg(497, 16864, 49);
		}

		public static string GetString498()
		{
			return Cache[498] ?? asg(498, 16913, 47);
		}

		public static string GetString499()
		{
			return Cache[499] ?? asg(499, 16960, 32);
		}

		public static string GetString500()
		{
			// Here 16992 + 28 = 17020, and accessor 501 also passes 28, giving 17020 + 28 = 17048
			// for accessor 502.
			return Cache[500] ?? asg(500, 16992, 28);
		}

		public static string GetString501()
		{
			return Cache[501] ?? asg(501, 17020, 28);
		}

		public static string GetString502()
		{
			return Cache[502] ?? asg(502, 17048, 39);
		}

		public static string GetString503()
		{
			return Cache[503] ?? asg(503, 17087, 40);
		}

		public static string GetString504()
		{
			return Cache[504] ?? asg(504, 17127, 38);
		}

		public static string GetString505()
		{
			return Cache[505] ?? asg(505, 17165, 39);
		}

		public static string GetString506()
		{
			return Cache[506] ?? asg(506, 17204, 26);
		}

		public static string GetString507()
		{
			// Accessor 507 passes 20, so 17230 + 20 = 17250. The next few third arguments stay
			// between 19 and 27.
			return Cache[507] ?? asg(507, 17230, 20);
		}

		public static string GetString508()
		{
			return Cache[508] ?? asg(508, 17250, 19);
		}

		public static string GetString509()
		{
			return Cache[509] ?? asg(509, 17269, 20);
		}

		public static string GetString510()
		{
			// Here 17289 + 27 = 17316, matching accessor 511. Cache[510] is checked first, so asg
			// runs only on null.
			return Cache[510] ?? asg(510, 17289, 27);
		}

		public static string GetString511()
		{
			return Cache[511] ?? asg(511, 17316, 24);
		}

		public static string GetString512()
		{
			return Cache[512] ?? asg(512, 17340, 22);
		}

		public static string GetString513()
		{
			return Cache[513] ?? asg(513, 17362, 20);
		}

		public static string GetString514()
		{
			// Here 17382 + 36 = 17418, matching accessor 515. The jump from 20 in accessor 513 to
			// 36 here is just this accessor's own literal.
			return Cache[514] ?? asg(514, 17382, 36);
		}

		public static string GetString515()
		{
			return Cache[515] ?? asg(515, 17418, 30);
		}

		public static string GetString516()
		{
			return Cache[516] ?? asg(516, 17448, 35);
		}

		public static string GetString517()
		{
			return Cache[517] ?? asg(517, 17483, 30);
		}

		public static string GetString518()
		{
			return Cache[518] ?? asg(518, 17513, 20);
		}

		public static string GetString519()
		{
			return Cache[519] ?? asg(519, 17533, 21);
		}

		public static string GetString520()
		{
			// Here 17554 + 24 = 17578, which accessor 521 uses next. Index 520 must be the same in
			// Cache and in asg.
			return Cache[520] ?? asg(520, 17554, 24);
		}

		public static string GetString521()
		{
			return Cache[521] ?? asg(521, 17578, 27);
		}

		public static string GetString522()
		{
			return Cache[522] ?? asg(522, 17605, 29);
		}

		public static string GetString523()
		{
			return Cache[523] ?? asg(523, 17634, 32);
		}

		public static string GetString524()
		{
			return Cache[524] ?? asg(524, 17666, 33);
		}

		public static string GetString525()
		{
			// Accessors 521 to 527 raise the third argument step by step: 27, 29, 32, 33, 35, 37,
			// 39. For example, 17699 + 35 = 17734 here.
			return Cache[525] ?? asg(525, 17699, 35);
		}

		public static string GetString526()
		{
			return Cache[526] ?? asg(526, 17734, 37);
		}

		public static string GetString527()
		{
			return Cache[527] ?? asg(527, 17771, 39);
		}

		public static string GetString528()
		{
			// Accessor 528 passes 7, so 17810 + 7 = 17817, and accessor 529 follows with 6, giving
			// 17817 + 6 = 17823.
			return Cache[528] ?? asg(528, 17810, 7);
		}

		public static string GetString529()
		{
			// Accessor 529 passes a third argument of 6, the smallest in this file. It still
			// carries the chain on to accessor 530 at 17823.
			return Cache[529] ?? asg(529, 17817, 6);
		}

		public static string GetString530()
		{
			// Here 17823 + 32 = 17855, matching accessor 531. Cache[530] that is not null returns
			// before asg is reached.
			return Cache[530] ?? asg(530, 17823, 32);
		}

		public static string GetString531()
		{
			return Cache[531] ?? asg(531, 17855, 34);
		}

		public static string GetString532()
		{
			return Cache[532] ?? asg(532, 17889, 36);
		}

		public static string GetString533()
		{
			return Cache[533] ?? asg(533, 17925, 31);
		}

		public static string GetString534()
		{
			return Cache[534] ?? asg(534, 17956, 31);
		}

		public static string GetString535()
		{
			return Cache[535] ?? asg(535, 17987, 25);
		}

		public static string GetString536()
		{
			return Cache[536] ?? asg(536, 18012, 32);
		}

		public static string GetString537()
		{
			return Cache[537] ?? asg(537, 18044, 31);
		}

		public static string GetString538()
		{
			return Cache[538] ?? asg(538, 18075, 33);
		}

		public static string GetString539()
		{
			return Cache[539] ?? asg(539, 18108, 33);
		}

		public static string GetString540()
		{
			// Here 18141 + 38 = 18179, which accessor 541 uses next. Index 540 indexes Cache and
			// is also passed first to asg.
			return Cache[540] ?? asg(540, 18141, 38);
		}

		public static string GetString541()
		{
			return Cache[541] ?? asg(541, 18179, 25);
		}

		public static string GetString542()
		{
			return Cache[542] ?? asg(542, 18204, 28);
		}

		public static string GetString543()
		{
			return Cache[543] ?? asg(543, 18232, 36);
		}

		public static string GetString544()
		{
			return Cache[544] ?? asg(544, 18268, 23);
		}

		public static string GetString545()
		{
			return Cache[545] ?? asg(545, 18291, 22);
		}

		public static string GetString546()
		{
			return Cache[546] ?? asg(546, 18313, 23);
		}

		public static string GetString547()
		{
			return Cache[547] ?? asg(547, 18336, 25);
		}

		public static string GetString548()
		{
			return Cache[548] ?? asg(548, 18361, 27);
		}

		public static string GetString549()
		{
			return Cache[549] ?? asg(549, 18388, 29);
		}

		public static string GetString550()
		{
			// Here 18417 + 26 = 18443, matching accessor 551. The accessor adds nothing to asg's
			// result.
			return Cache[550] ?? asg(550, 18417, 26);
		}

		public static string GetString551()
		{
			return Cache[551] ?? asg(551, 18443, 25);
		}

		public static string GetString552()
		{
			return Cache[552] ?? asg(552, 18468, 36);
		}

		public static string GetString553()
		{
			return Cache[553] ?? asg(553, 18504, 40);
		}

		public static string GetString554()
		{
			return Cache[554] ?? asg(554, 18544, 39);
		}

		public static string GetString555()
		{
			return Cache[555] ?? asg(555, 18583, 29);
		}

		public static string GetString556()
		{
			return Cache[556] ?? asg(556, 18612, 44);
		}

		public static string GetString557()
		{
			return Cache[557] ?? asg(557, 18656, 43);
		}

		public static string GetString558()
		{
			return Cache[558] ?? asg(558, 18699, 28);
		}

		public static string GetString559()
		{
			return Cache[559] ?? asg(559, 18727, 32);
		}

		public static string GetString560()
		{
			// Here 18759 + 39 = 18798, the second argument of accessor 561.
			return Cache[560] ?? asg(560, 18759, 39);
		}

		public static string GetString561()
		{
			return Cache[561] ?? asg(561, 18798, 33);
		}

		public static string GetString562()
		{
			return Cache[562] ?? asg(562, 18831, 33);
		}

		public static string GetString563()
		{
			return Cache[563] ?? asg(563, 18864, 30);
		}

		public static string GetString564()
		{
			return Cache[564] ?? asg(564, 18894, 40);
		}

		public static string GetString565()
		{
			return Cache[565] ?? asg(565, 18934, 40);
		}

		public static string GetString566()
		{
			return Cache[566] ?? asg(566, 18974, 34);
		}

		public static string GetString567()
		{
			// Accessor 567 passes 51, and 19008 + 51 = 19059 becomes accessor 568's second
			// argument.
			return Cache[567] ?? asg(567, 19008, 51);
		}

		public static string GetString568()
		{
			return Cache[568] ?? asg(568, 19059, 31);
		}

		public static string GetString569()
		{
			return Cache[569] ?? asg(569, 19090, 34);
		}

		public static string GetString570()
		{
			// Here 19124 + 30 = 19154, which accessor 571 uses next. Cache[570] and asg(570, …)
			// use the same number.
			return Cache[570] ?? asg(570, 19124, 30);
		}

		public static string GetString571()
		{
			return Cache[571] ?? asg(571, 19154, 39);
		}

		public static string GetString572()
		{
			return Cache[572] ?? asg(572, 19193, 37);
		}

		public static string GetString573()
		{
			return Cache[573] ?? asg(573, 19230, 19);
		}

		public static string GetString574()
		{
			return Cache[574] ?? asg(574, 19249, 24);
		}

		public static string GetString575()
		{
			return Cache[575] ?? asg(575, 19273, 35);
		}

		public static string GetString576()
		{
			return Cache[576] ?? asg(576, 19308, 39);
		}

		public static string GetString577()
		{
			return Cache[577] ?? asg(577, 19347, 19);
		}

		public static string GetString578()
		{
			return Cache[578] ?? asg(578, 19366, 23);
		}

		public static string GetString579()
		{
			return Cache[579] ?? asg(579, 19389, 19);
		}

		public static string GetString580()
		{
			// Here 19408 + 20 = 19428, matching accessor 581. A null Cache[580] is the only case
			// where asg is called.
			return Cache[580] ?? asg(580, 19408, 20);
		}

		public static string GetString581()
		{
			return Cache[581] ?? asg(581, 19428, 42);
		}

		public static string GetString582()
		{
			return Cache[582] ?? asg(582, 19470, 36);
		}

		public static string GetString583()
		{
			return Cache[583] ?? asg(583, 19506, 49);
		}

		public static string GetString584()
		{
			return Cache[584] ?? asg(584, 19555, 43);
		}

		public static string GetString585()
		{
			return Cache[585] ?? asg(585, 19598, 19);
		}

		public static string GetString586()
		{
			return Cache[586] ?? asg(586, 19617, 26);
		}

		public static string GetString587()
		{
			return Cache[587] ?? asg(587, 19643, 25);
		}

		public static string GetString588()
		{
			// Accessor 588 passes 16, so 19668 + 16 = 19684 is the second argument of accessor
			// 589.
			return Cache[588] ?? asg(588, 19668, 16);
		}

		public static string GetString589()
		{
			return Cache[589] ?? asg(589, 19684, 28);
		}

		public static string GetString590()
		{
			// Here 19712 + 28 = 19740, which accessor 591 uses. Accessor 589 before it also passes
			// 28.
			return Cache[590] ?? asg(590, 19712, 28);
		}

		public static string GetString591()
		{
			return Cache[591] ?? asg(591, 19740, 30);
		}

		public static string GetString592()
		{
			return Cache[592] ?? asg(592, 19770, 22);
		}

		public static string GetString593()
		{
			return Cache[593] ?? asg(593, 19792, 23);
		}

		public static string GetString594()
		{
			return Cache[594] ?? asg(594, 19815, 29);
		}

		public static string GetString595()
		{
			return Cache[595] ?? asg(595, 19844, 27);
		}

		public static string GetString596()
		{
			return Cache[596] ?? asg(596, 19871, 22);
		}

		public static string GetString597()
		{
			return Cache[597] ?? asg(597, 19893, 28);
		}

		public static string GetString598()
		{
			return Cache[598] ?? asg(598, 19921, 26);
		}

		public static string GetString599()
		{
			return Cache[599] ?? asg(599, 19947, 27);
		}

		public static string GetString600()
		{
			// Here 19974 + 27 = 20001, matching accessor 601. Index 600 must stay the same in
			// Cache and asg.
			return Cache[600] ?? asg(600, 19974, 27);
		}

		public static string GetString601()
		{
			return Cache[601] ?? asg(601, 20001, 30);
		}

		public static string GetString602()
		{
			return Cache[602] ?? asg(602, 20031, 35);
		}

		public static string GetString603()
		{
			return Cache[603] ?? asg(603, 20066, 34);
		}

		public static string GetString604()
		{
			return Cache[604] ?? asg(604, 20100, 29);
		}

		public static string GetString605()
		{
			return Cache[605] ?? asg(605, 20129, 32);
		}

		public static string GetString606()
		{
			return Cache[606] ?? asg(606, 20161, 33);
		}

		public static string GetString607()
		{
			return Cache[607] ?? asg(607, 20194, 30);
		}

		public static string GetString608()
		{
			return Cache[608] ?? asg(608, 20224, 31);
		}

		public static string GetString609()
		{
			return Cache[609] ?? asg(609, 20255, 24);
		}

		public static string GetString610()
		{
			// Here 20279 + 22 = 20301, the start of accessor 611.
			return Cache[610] ?? asg(610, 20279, 22);
		}

		public static string GetString611()
		{
			return Cache[611] ?? asg(611, 20301, 29);
		}

		public static string GetString612()
		{
			return Cache[612] ?? asg(612, 20330, 29);
		}

		public static string GetString613()
		{
			return Cache[613] ?? asg(613, 20359, 24);
		}

		public static string GetString614()
		{
			return Cache[614] ?? asg(614, 20383, 32);
		}

		public static string GetString615()
		{
			return Cache[615] ?? asg(615, 20415, 31);
		}

		public static string GetString616()
		{
			return Cache[616] ?? asg(616, 20446, 30);
		}

		public static string GetString617()
		{
			return Cache[617] ?? asg(617, 20476, 27);
		}

		public static string GetString618()
		{
			return Cache[618] ?? asg(618, 20503, 27);
		}

		public static string GetString619()
		{
			return Cache[619] ?? asg(619, 20530, 27);
		}

		public static string GetString620()
		{
			// Here 20557 + 29 = 20586, and accessor 621 then passes 17, giving 20586 + 17 = 20603.
			return Cache[620] ?? asg(620, 20557, 29);
		}

		public static string GetString621()
		{
			return Cache[621] ?? asg(621, 20586, 17);
		}

		public static string GetString622()
		{
			return Cache[622] ?? asg(622, 20603, 28);
		}

		public static string GetString623()
		{
			return Cache[623] ?? asg(623, 20631, 26);
		}

		public static string GetString624()
		{
			return Cache[624] ?? asg(624, 20657, 32);
		}

		public static string GetString625()
		{
			return Cache[625] ?? asg(625, 20689, 31);
		}

		public static string GetString626()
		{
			return Cache[626] ?? asg(626, 20720, 29);
		}

		public static string GetString627()
		{
			return Cache[627] ?? asg(627, 20749, 31);
		}

		public static string GetString628()
		{
			return Cache[628] ?? asg(628, 20780, 30);
		}

		public static string GetString629()
		{
			return Cache[629] ?? asg(629, 20810, 33);
		}

		public static string GetString630()
		{
			// Here 20843 + 23 = 20866, matching accessor 631. The first argument, 630, is also the
			// Cache index read first.
			return Cache[630] ?? asg(630, 20843, 23);
		}

		public static string GetString631()
		{
			return Cache[631] ?? asg(631, 20866, 26);
		}

		public static string GetString632()
		{
			return Cache[632] ?? asg(632, 20892, 27);
		}

		public static string GetString633()
		{
			return Cache[633] ?? asg(633, 20919, 26);
		}

		public static string GetString634()
		{
			return Cache[634] ?? asg(634, 20945, 40);
		}

		public static string GetString635()
		{
			return Cache[635] ?? asg(635, 20985, 36);
		}

		public static string GetString636()
		{
			return Cache[636] ?? asg(636, 21021, 43);
		}

		public static string GetString637()
		{
			return Cache[637] ?? asg(637, 21064, 38);
		}

		public static string GetString638()
		{
			return Cache[638] ?? asg(638, 21102, 40);
		}

		public static string GetString639()
		{
			return Cache[639] ?? asg(639, 21142, 38);
		}

		public static string GetString640()
		{
			// Here 21180 + 40 = 21220, the second argument of accessor 641.
			return Cache[640] ?? asg(640, 21180, 40);
		}

		public static string GetString641()
		{
			return Cache[641] ?? asg(641, 21220, 41);
		}

		public static string GetString642()
		{
			return Cache[642] ?? asg(642, 21261, 42);
		}

		public static string GetString643()
		{
			return Cache[643] ?? asg(643, 21303, 31);
		}

		public static string GetString644()
		{
			return Cache[644] ?? asg(644, 21334, 40);
		}

		public static string GetString645()
		{
			return Cache[645] ?? asg(645, 21374, 25);
		}

		public static string GetString646()
		{
			return Cache[646] ?? asg(646, 21399, 30);
		}

		public static string GetString647()
		{
			return Cache[647] ?? asg(647, 21429, 38);
		}

		public static string GetString648()
		{
			return Cache[648] ?? asg(648, 21467, 37);
		}

		public static string GetString649()
		{
			return Cache[649] ?? asg(649, 21504, 31);
		}

		public static string GetString650()
		{
			// Here 21535 + 34 = 21569, which accessor 651 uses. This accessor returns Cache[650]
			// without calling asg when that value is not null.
			return Cache[650] ?? asg(650, 21535, 34);
		}

		public static string GetString651()
		{
			return Cache[651] ?? asg(651, 21569, 43);
		}

		public static string GetString652()
		{
			return Cache[652] ?? asg(652, 21612, 30);
		}

		public static string GetString653()
		{
			return Cache[653] ?? asg(653, 21642, 28);
		}

		public static string GetString654()
		{
			return Cache[654] ?? asg(654, 21670, 31);
		}

		public static string GetString655()
		{
			return Cache[655] ?? asg(655, 21701, 28);
		}

		public static string GetString656()
		{
			return Cache[656] ?? asg(656, 21729, 30);
		}

		public static string GetString657()
		{
			return Cache[657] ?? asg(657, 21759, 32);
		}

		public static string GetString658()
		{
			return Cache[658] ?? asg(658, 21791, 23);
		}

		public static string GetString659()
		{
			return Cache[659] ?? asg(659, 21814, 30);
		}

		public static string GetString660()
		{
			// Here 21844 + 33 = 21877, and accessor 661 also passes 33, giving 21877 + 33 = 21910
			// for accessor 662.
			return Cache[660] ?? asg(660, 21844, 33);
		}

		public static string GetString661()
		{
			return Cache[661] ?? asg(661, 21877, 33);
		}

		public static string GetString662()
		{
			return Cache[662] ?? asg(662, 21910, 40);
		}

		public static string GetString663()
		{
			return Cache[663] ?? asg(663, 21950, 31);
		}

		public static string GetString664()
		{
			return Cache[664] ?? asg(664, 21981, 30);
		}

		public static string GetString665()
		{
			return Cache[665] ?? asg(665, 22011, 32);
		}

		public static string GetString666()
		{
			return Cache[666] ?? asg(666, 22043, 33);
		}

		public static string GetString667()
		{
			return Cache[667] ?? asg(667, 22076, 43);
		}

		public static string GetString668()
		{
			return Cache[668] ?? asg(668, 22119, 43);
		}

		public static string GetString669()
		{
			return Cache[669] ?? asg(669, 22162, 32);
		}

		public static string GetString670()
		{
			// Here 22194 + 29 = 22223, matching accessor 671.
			return Cache[670] ?? asg(670, 22194, 29);
		}

		public static string GetString671()
		{
			return Cache[671] ?? asg(671, 22223, 34);
		}

		public static string GetString672()
		{
			return Cache[672] ?? asg(672, 22257, 23);
		}

		public static string GetString673()
		{
			return Cache[673] ?? asg(673, 22280, 28);
		}

		public static string GetString674()
		{
			return Cache[674] ?? asg(674, 22308, 28);
		}

		public static string GetString675()
		{
			return Cache[675] ?? asg(675, 22336, 25);
		}

		public static string GetString676()
		{
			return Cache[676] ?? asg(676, 22361, 29);
		}

		public static string GetString677()
		{
			return Cache[677] ?? asg(677, 22390, 30);
		}

		public static string GetString678()
		{
			return Cache[678] ?? asg(678, 22420, 23);
		}

		public static string GetString679()
		{
			return Cache[679] ?? asg(679, 22443, 29);
		}

		public static string GetString680()
		{
			// Here 22472 + 33 = 22505, which accessor 681 uses next. Index 680 agrees between
			// Cache and asg.
			return Cache[680] ?? asg(680, 22472, 33);
		}

		public static string GetString681()
		{
			return Cache[681] ?? asg(681, 22505, 31);
		}

		public static string GetString682()
		{
			return Cache[682] ?? asg(682, 22536, 31);
		}

		public static string GetString683()
		{
			return Cache[683] ?? asg(683, 22567, 30);
		}

		public static string GetString684()
		{
			return Cache[684] ?? asg(684, 22597, 29);
		}

		public static string GetString685()
		{
			return Cache[685] ?? asg(685, 22626, 30);
		}

		public static string GetString686()
		{
			return Cache[686] ?? asg(686, 22656, 30);
		}

		public static string GetString687()
		{
			return Cache[687] ?? asg(687, 22686, 31);
		}

		public static string GetString688()
		{
			return Cache[688] ?? asg(688, 22717, 30);
		}

		public static string GetString689()
		{
			return Cache[689] ?? asg(689, 22747, 28);
		}

		public static string GetString690()
		{
			// Here 22775 + 28 = 22803, matching accessor 691. Accessor 689 before it also passes
			// 28.
			return Cache[690] ?? asg(690, 22775, 28);
		}

		public static string GetString691()
		{
			return Cache[691] ?? asg(691, 22803, 32);
		}

		public static string GetString692()
		{
			return Cache[692] ?? asg(692, 22835, 22);
		}

		public static string GetString693()
		{
			return Cache[693] ?? asg(693, 22857, 19);
		}

		public static string GetString694()
		{
			return Cache[694] ?? asg(694, 22876, 29);
		}

		public static string GetString695()
		{
			return Cache[695] ?? asg(695, 22905, 23);
		}

		public static string GetString696()
		{
			return Cache[696] ?? asg(696, 22928, 27);
		}

		public static string GetString697()
		{
			return Cache[697] ?? asg(697, 22955, 22);
		}

		public static string GetString698()
		{
			return Cache[698] ?? asg(698, 22977, 28);
		}

		public static string GetString699()
		{
			return Cache[699] ?? asg(699, 23005, 30);
		}

		public static string GetString700()
		{
			// Here 23035 + 32 = 23067, the second argument of accessor 701.
			return Cache[700] ?? asg(700, 23035, 32);
		}

		public static string GetString701()
		{
			return Cache[701] ?? asg(701, 23067, 26);
		}

		public static string GetString702()
		{
			return Cache[702] ?? asg(702, 23093, 24);
		}

		public static string GetString703()
		{
			return Cache[703] ?? asg(703, 23117, 30);
		}

		public static string GetString704()
		{
			// Accessor 704 passes 17, so 23147 + 17 = 23164 is where accessor 705 starts.
			return Cache[704] ?? asg(704, 23147, 17);
		}

		public static string GetString705()
		{
			return Cache[705] ?? asg(705, 23164, 21);
		}

		public static string GetString706()
		{
			return Cache[706] ?? asg(706, 23185, 40);
		}

		public static string GetString707()
		{
			return Cache[707] ?? asg(707, 23225, 50);
		}

		public static string GetString708()
		{
			// Accessor 708 passes 53, and 23275 + 53 = 23328 matches accessor 709's second
			// argument.
			return Cache[708] ?? asg(708, 23275, 53);
		}

		public static string GetString709()
		{
			return Cache[709] ?? asg(709, 23328, 40);
		}

		public static string GetString710()
		{
			// Here 23368 + 42 = 23410, which accessor 711 uses. Cache[710] short-circuits the call
			// when it is not null.
			return Cache[710] ?? asg(710, 23368, 42);
		}

		public static string GetString711()
		{
			return Cache[711] ?? asg(711, 23410, 22);
		}

		public static string GetString712()
		{
			return Cache[712] ?? asg(712, 23432, 29);
		}

		public static string GetString713()
		{
			return Cache[713] ?? asg(713, 23461, 31);
		}

		public static string GetString714()
		{
			return Cache[714] ?? asg(714, 23492, 33);
		}

		public static string GetString715()
		{
			return Cache[715] ?? asg(715, 23525, 35);
		}

		public static string GetString716()
		{
			return Cache[716] ?? asg(716, 23560, 30);
		}

		public static string GetString717()
		{
			return Cache[717] ?? asg(717, 23590, 36);
		}

		public static string GetString718()
		{
			return Cache[718] ?? asg(718, 23626, 33);
		}

		public static string GetString719()
		{
			return Cache[719] ?? asg(719, 23659, 30);
		}

		public static string GetString720()
		{
			// Here 23689 + 38 = 23727, matching accessor 721.
			return Cache[720] ?? asg(720, 23689, 38);
		}

		public static string GetString721()
		{
			return Cache[721] ?? asg(721, 23727, 36);
		}

		public static string GetString722()
		{
			return Cache[722] ?? asg(722, 23763, 35);
		}

		public static string GetString723()
		{
			return Cache[723] ?? asg(723, 23798, 38);
		}

		public static string GetString724()
		{
			return Cache[724] ?? asg(724, 23836, 41);
		}

		public static string GetString725()
		{
			// Here 23877 + 38 = 23915, the start of accessor 726. Index 725 is passed both to
			// Cache and to asg.
			return Cache[725] ?? asg(725, 23877, 38);
		}

		public static string GetString726()
		{
			return Cache[726] ?? asg(726, 23915, 34);
		}

		public static string GetString727()
		{
			return Cache[727] ?? asg(727, 23949, 39);
		}

		public static string GetString728()
		{
			return Cache[728] ?? asg(728, 23988, 34);
		}

		public static string GetString729()
		{
			return Cache[729] ?? asg(729, 24022, 39);
		}

		public static string GetString730()
		{
			// Here 24061 + 35 = 24096, and accessor 731 also passes 35, giving 24096 + 35 = 24131
			// for accessor 732.
			return Cache[730] ?? asg(730, 24061, 35);
		}

		public static string GetString731()
		{
			return Cache[731] ?? asg(731, 24096, 35);
		}

		public static string GetString732()
		{
			return Cache[732] ?? asg(732, 24131, 36);
		}

		public static string GetString733()
		{
			return Cache[733] ?? asg(733, 24167, 34);
		}

		public static string GetString734()
		{
			return Cache[734] ?? asg(734, 24201, 37);
		}

		public static string GetString735()
		{
			return Cache[735] ?? asg(735, 24238, 41);
		}

		public static string GetString736()
		{
			return Cache[736] ?? asg(736, 24279, 39);
		}

		public static string GetString737()
		{
			return Cache[737] ?? asg(737, 24318, 25);
		}

		public static string GetString738()
		{
			return Cache[738] ?? asg(738, 24343, 27);
		}

		public static string GetString739()
		{
			return Cache[739] ?? asg(739, 24370, 27);
		}

		public static string GetString740()
		{
			// Here 24397 + 40 = 24437, matching accessor 741.
			return Cache[740] ?? asg(740, 24397, 40);
		}

		public static string GetString741()
		{
			return Cache[741] ?? asg(741, 24437, 43);
		}

		public static string GetString742()
		{
			return Cache[742] ?? asg(742, 24480, 45);
		}

		public static string GetString743()
		{
			return Cache[743] ?? asg(743, 24525, 35);
		}

		public static string GetString744()
		{
			return Cache[744] ?? asg(744, 24560, 39);
		}

		public static string GetString745()
		{
			// Here 24599 + 39 = 24638, the second argument of accessor 746.
			return Cache[745] ?? asg(745, 24599, 39);
		}

		public static string GetString746()
		{
			return Cache[746] ?? asg(746, 24638, 43);
		}

		public static string GetString747()
		{
			return Cache[747] ?? asg(747, 24681, 39);
		}

		public static string GetString748()
		{
			return Cache[748] ?? asg(748, 24720, 42);
		}

		public static string GetString749()
		{
			// Accessor 749 is the last accessor in this part of the class. By the same sum, 24762
			// + 33 = 24795, which no accessor here passes as its second argument.
			return Cache[749] ?? asg(749, 24762, 33);
		}
	}
}

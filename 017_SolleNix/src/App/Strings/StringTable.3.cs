/*
 * Maps entry numbers 1472 through 1825 to strings, with one parameterless static accessor per
 * entry that returns the entry's Cache slot when it is non-null and otherwise returns what
 * LoadText gives for it. Each accessor passes LoadText three numbers: the entry number (which is
 * also the Cache index and the method-name suffix), a start value and a span. The start values
 * form one unbroken chain, so each entry begins exactly where the one before it ends, and the 354
 * entries cover 46083 up to 59987 with no gap or overlap. Cache and LoadText are the only state
 * the accessors share, and nothing in the accessors depends on the order of calls. The
 * InteropServices import serves the StructLayout attribute, whose LayoutKind.Auto lets the runtime
 * arrange the class's fields and whose CharSet.Auto sets the string marshaling charset.
 */
using System.Runtime.InteropServices;

namespace App.Strings;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
internal partial class StringTable
{
    /// <summary>
    /// The ?? operator evaluates LoadText only when Cache[1472] is null, so a non-null slot is
    /// returned without calling it. The three arguments read as index, start and span: 1472 must
    /// equal the Cache index, and 46083 + 15 = 46098, which is exactly the start that 1473 passes
    /// on the next line.
    /// </summary>
    public static string LookupText1472() => Cache[1472] ?? LoadText(1472, 46083, 15);
    public static string LookupText1473() => Cache[1473] ?? LoadText(1473, 46098, 11);
    public static string LookupText1474() => Cache[1474] ?? LoadText(1474, 46109, 19);
    /// <summary>
    /// Worked check of the chain: 1474 starts at 46109 with span 19, giving 46128 as the start
    /// here, and 46128 + 17 = 46145 is where 1476 begins. Because each start is written as a
    /// literal, changing any one span means shifting every later start by the same difference to
    /// keep the chain unbroken.
    /// </summary>
    public static string LookupText1475() => Cache[1475] ?? LoadText(1475, 46128, 17);
    public static string LookupText1476() => Cache[1476] ?? LoadText(1476, 46145, 18);
    public static string LookupText1477() => Cache[1477] ?? LoadText(1477, 46163, 15);
    public static string LookupText1478() => Cache[1478] ?? LoadText(1478, 46178, 9);
    public static string LookupText1479() => Cache[1479] ?? LoadText(1479, 46187, 9);
    public static string LookupText1480() => Cache[1480] ?? LoadText(1480, 46196, 19);
    public static string LookupText1481() => Cache[1481] ?? LoadText(1481, 46215, 16);
    public static string LookupText1482() => Cache[1482] ?? LoadText(1482, 46231, 25);
    /// <summary>
    /// Spans are not a fixed width. This one is 2 and others in the table reach 158, so no start
    /// can be computed as index times a width. The chain here runs 46256 + 2 = 46258, which is the
    /// start passed by 1484.
    /// </summary>
    public static string LookupText1483() => Cache[1483] ?? LoadText(1483, 46256, 2);
    public static string LookupText1484() => Cache[1484] ?? LoadText(1484, 46258, 24);
    /// <summary>
    /// 1485 and 1486 share the span 37, but their starts 46282 and 46319 differ by exactly 37.
    /// Equal spans still get separate, back-to-back ranges and never reuse the same start.
    /// </summary>
    public static string LookupText1485() => Cache[1485] ?? LoadText(1485, 46282, 37);
    public static string LookupText1486() => Cache[1486] ?? LoadText(1486, 46319, 37);
    public static string LookupText1487() => Cache[1487] ?? LoadText(1487, 46356, 22);
    public static string LookupText1488() => Cache[1488] ?? LoadText(1488, 46378, 30);
    public static string LookupText1489() => Cache[1489] ?? LoadText(1489, 46408, 24);
    public static string LookupText1490() => Cache[1490] ?? LoadText(1490, 46432, 35);
    public static string LookupText1491() => Cache[1491] ?? LoadText(1491, 46467, 23);
    public static string LookupText1492() => Cache[1492] ?? LoadText(1492, 46490, 37);
    public static string LookupText1493() => Cache[1493] ?? LoadText(1493, 46527, 27);
    public static string LookupText1494() => Cache[1494] ?? LoadText(1494, 46554, 25);
    public static string LookupText1495() => Cache[1495] ?? LoadText(1495, 46579, 29);
    public static string LookupText1496() => Cache[1496] ?? LoadText(1496, 46608, 22);
    public static string LookupText1497() => Cache[1497] ?? LoadText(1497, 46630, 21);
    public static string LookupText1498() => Cache[1498] ?? LoadText(1498, 46651, 31);
    public static string LookupText1499() => Cache[1499] ?? LoadText(1499, 46682, 25);
    /// <summary>
    /// From here spans grow longer, and this one covers 46707 to 46778 (71 positions). The method
    /// suffixes run without a skipped number from 1472 to 1825, and each suffix matches both the
    /// Cache index and the first argument on its own line.
    /// </summary>
    public static string LookupText1500() => Cache[1500] ?? LoadText(1500, 46707, 71);
    public static string LookupText1501() => Cache[1501] ?? LoadText(1501, 46778, 64);
    public static string LookupText1502() => Cache[1502] ?? LoadText(1502, 46842, 48);
    public static string LookupText1503() => Cache[1503] ?? LoadText(1503, 46890, 73);
    public static string LookupText1504() => Cache[1504] ?? LoadText(1504, 46963, 71);
    public static string LookupText1505() => Cache[1505] ?? LoadText(1505, 47034, 67);
    public static string LookupText1506() => Cache[1506] ?? LoadText(1506, 47101, 53);
    public static string LookupText1507() => Cache[1507] ?? LoadText(1507, 47154, 53);
    /// <summary>
    /// The smallest span in the table: 1 position at 47207, so 1509 starts at 47208. No entry here
    /// passes a span of zero, and every range holds at least one position.
    /// </summary>
    public static string LookupText1508() => Cache[1508] ?? LoadText(1508, 47207, 1);
    public static string LookupText1509() => Cache[1509] ?? LoadText(1509, 47208, 67);
    public static string LookupText1510() => Cache[1510] ?? LoadText(1510, 47275, 5);
    /// <summary>
    /// Two short entries in a row: 1510 covers 47275 to 47280 (span 5) and this one covers 47280 to
    /// 47282 (span 2), after which 1512 begins at 47282 with span 83.
    /// </summary>
    public static string LookupText1511() => Cache[1511] ?? LoadText(1511, 47280, 2);
    public static string LookupText1512() => Cache[1512] ?? LoadText(1512, 47282, 83);
    public static string LookupText1513() => Cache[1513] ?? LoadText(1513, 47365, 8);
    public static string LookupText1514() => Cache[1514] ?? LoadText(1514, 47373, 7);
    public static string LookupText1515() => Cache[1515] ?? LoadText(1515, 47380, 21);
    public static string LookupText1516() => Cache[1516] ?? LoadText(1516, 47401, 77);
    public static string LookupText1517() => Cache[1517] ?? LoadText(1517, 47478, 69);
    public static string LookupText1518() => Cache[1518] ?? LoadText(1518, 47547, 79);
    /// <summary>
    /// This is the first span here above 100: 47626 + 103 = 47729, the start used by 1520. A long
    /// span does not change the calling pattern and only moves every later start further along.
    /// </summary>
    public static string LookupText1519() => Cache[1519] ?? LoadText(1519, 47626, 103);
    public static string LookupText1520() => Cache[1520] ?? LoadText(1520, 47729, 45);
    public static string LookupText1521() => Cache[1521] ?? LoadText(1521, 47774, 45);
    public static string LookupText1522() => Cache[1522] ?? LoadText(1522, 47819, 7);
    /// <summary>
    /// Spans 7 and 3 for 1522 and 1523 take the chain from 47819 through 47826 to 47829. When an
    /// entry is edited, the Cache index, the first argument and the method suffix have to change
    /// together, or the accessor will read one slot and load for another.
    /// </summary>
    public static string LookupText1523() => Cache[1523] ?? LoadText(1523, 47826, 3);
    public static string LookupText1524() => Cache[1524] ?? LoadText(1524, 47829, 28);
    public static string LookupText1525() => Cache[1525] ?? LoadText(1525, 47857, 63);
    public static string LookupText1526() => Cache[1526] ?? LoadText(1526, 47920, 63);
    public static string LookupText1527() => Cache[1527] ?? LoadText(1527, 47983, 27);
    public static string LookupText1528() => Cache[1528] ?? LoadText(1528, 48010, 35);
    public static string LookupText1529() => Cache[1529] ?? LoadText(1529, 48045, 18);
    public static string LookupText1530() => Cache[1530] ?? LoadText(1530, 48063, 23);
    public static string LookupText1531() => Cache[1531] ?? LoadText(1531, 48086, 36);
    public static string LookupText1532() => Cache[1532] ?? LoadText(1532, 48122, 25);
    public static string LookupText1533() => Cache[1533] ?? LoadText(1533, 48147, 21);
    public static string LookupText1534() => Cache[1534] ?? LoadText(1534, 48168, 32);
    public static string LookupText1535() => Cache[1535] ?? LoadText(1535, 48200, 34);
    public static string LookupText1536() => Cache[1536] ?? LoadText(1536, 48234, 20);
    public static string LookupText1537() => Cache[1537] ?? LoadText(1537, 48254, 28);
    public static string LookupText1538() => Cache[1538] ?? LoadText(1538, 48282, 61);
    public static string LookupText1539() => Cache[1539] ?? LoadText(1539, 48343, 28);
    public static string LookupText1540() => Cache[1540] ?? LoadText(1540, 48371, 44);
    public static string LookupText1541() => Cache[1541] ?? LoadText(1541, 48415, 35);
    public static string LookupText1542() => Cache[1542] ?? LoadText(1542, 48450, 26);
    public static string LookupText1543() => Cache[1543] ?? LoadText(1543, 48476, 95);
    public static string LookupText1544() => Cache[1544] ?? LoadText(1544, 48571, 30);
    /// <summary>
    /// The largest span in the table: 158 positions from 48601 to 48759, where 1546 begins. If a
    /// copy of this line were pasted under a new name with only the name changed, it would keep
    /// reading Cache[1545].
    /// </summary>
    public static string LookupText1545() => Cache[1545] ?? LoadText(1545, 48601, 158);
    public static string LookupText1546() => Cache[1546] ?? LoadText(1546, 48759, 36);
    public static string LookupText1547() => Cache[1547] ?? LoadText(1547, 48795, 32);
    public static string LookupText1548() => Cache[1548] ?? LoadText(1548, 48827, 77);
    public static string LookupText1549() => Cache[1549] ?? LoadText(1549, 48904, 17);
    public static string LookupText1550() => Cache[1550] ?? LoadText(1550, 48921, 29);
    public static string LookupText1551() => Cache[1551] ?? LoadText(1551, 48950, 27);
    public static string LookupText1552() => Cache[1552] ?? LoadText(1552, 48977, 63);
    public static string LookupText1553() => Cache[1553] ?? LoadText(1553, 49040, 28);
    public static string LookupText1554() => Cache[1554] ?? LoadText(1554, 49068, 19);
    public static string LookupText1555() => Cache[1555] ?? LoadText(1555, 49087, 24);
    public static string LookupText1556() => Cache[1556] ?? LoadText(1556, 49111, 53);
    public static string LookupText1557() => Cache[1557] ?? LoadText(1557, 49164, 34);
    public static string LookupText1558() => Cache[1558] ?? LoadText(1558, 49198, 73);
    public static string LookupText1559() => Cache[1559] ?? LoadText(1559, 49271, 34);
    public static string LookupText1560() => Cache[1560] ?? LoadText(1560, 49305, 29);
    public static string LookupText1561() => Cache[1561] ?? LoadText(1561, 49334, 20);
    public static string LookupText1562() => Cache[1562] ?? LoadText(1562, 49354, 19);
    /// <summary>
    /// A mid-table check: 49373 + 14 = 49387, the start of 1564. The accessor takes no lock of its
    /// own, so two callers that both find this slot null will each reach LoadText.
    /// </summary>
    public static string LookupText1563() => Cache[1563] ?? LoadText(1563, 49373, 14);
    public static string LookupText1564() => Cache[1564] ?? LoadText(1564, 49387, 18);
    public static string LookupText1565() => Cache[1565] ?? LoadText(1565, 49405, 31);
    public static string LookupText1566() => Cache[1566] ?? LoadText(1566, 49436, 27);
    public static string LookupText1567() => Cache[1567] ?? LoadText(1567, 49463, 22);
    public static string LookupText1568() => Cache[1568] ?? LoadText(1568, 49485, 67);
    public static string LookupText1569() => Cache[1569] ?? LoadText(1569, 49552, 28);
    public static string LookupText1570() => Cache[1570] ?? LoadText(1570, 49580, 20);
    public static string LookupText1571() => Cache[1571] ?? LoadText(1571, 49600, 61);
    public static string LookupText1572() => Cache[1572] ?? LoadText(1572, 49661, 53);
    public static string LookupText1573() => Cache[1573] ?? LoadText(1573, 49714, 17);
    public static string LookupText1574() => Cache[1574] ?? LoadText(1574, 49731, 14);
    public static string LookupText1575() => Cache[1575] ?? LoadText(1575, 49745, 20);
    public static string LookupText1576() => Cache[1576] ?? LoadText(1576, 49765, 24);
    public static string LookupText1577() => Cache[1577] ?? LoadText(1577, 49789, 25);
    public static string LookupText1578() => Cache[1578] ?? LoadText(1578, 49814, 55);
    public static string LookupText1579() => Cache[1579] ?? LoadText(1579, 49869, 21);
    public static string LookupText1580() => Cache[1580] ?? LoadText(1580, 49890, 29);
    public static string LookupText1581() => Cache[1581] ?? LoadText(1581, 49919, 33);
    public static string LookupText1582() => Cache[1582] ?? LoadText(1582, 49952, 26);
    public static string LookupText1583() => Cache[1583] ?? LoadText(1583, 49978, 26);
    public static string LookupText1584() => Cache[1584] ?? LoadText(1584, 50004, 71);
    public static string LookupText1585() => Cache[1585] ?? LoadText(1585, 50075, 33);
    public static string LookupText1586() => Cache[1586] ?? LoadText(1586, 50108, 25);
    public static string LookupText1587() => Cache[1587] ?? LoadText(1587, 50133, 33);
    public static string LookupText1588() => Cache[1588] ?? LoadText(1588, 50166, 71);
    public static string LookupText1589() => Cache[1589] ?? LoadText(1589, 50237, 13);
    public static string LookupText1590() => Cache[1590] ?? LoadText(1590, 50250, 38);
    public static string LookupText1591() => Cache[1591] ?? LoadText(1591, 50288, 42);
    public static string LookupText1592() => Cache[1592] ?? LoadText(1592, 50330, 29);
    public static string LookupText1593() => Cache[1593] ?? LoadText(1593, 50359, 27);
    public static string LookupText1594() => Cache[1594] ?? LoadText(1594, 50386, 33);
    public static string LookupText1595() => Cache[1595] ?? LoadText(1595, 50419, 21);
    /// <summary>
    /// The span is 141, so 50440 + 141 = 50581, which is where 1597 starts. Long and short entries
    /// alternate freely across the table, and no entry's start can be read off from its position in
    /// the list.
    /// </summary>
    public static string LookupText1596() => Cache[1596] ?? LoadText(1596, 50440, 141);
    public static string LookupText1597() => Cache[1597] ?? LoadText(1597, 50581, 16);
    public static string LookupText1598() => Cache[1598] ?? LoadText(1598, 50597, 26);
    public static string LookupText1599() => Cache[1599] ?? LoadText(1599, 50623, 19);
    /// <summary>
    /// Here 50642 + 139 = 50781, the start for 1601. Spans between about 120 and 158 recur
    /// throughout the table, for example at 1603, 1612 and 1614, and each one is followed directly
    /// by the next start.
    /// </summary>
    public static string LookupText1600() => Cache[1600] ?? LoadText(1600, 50642, 139);
    public static string LookupText1601() => Cache[1601] ?? LoadText(1601, 50781, 15);
    public static string LookupText1602() => Cache[1602] ?? LoadText(1602, 50796, 29);
    public static string LookupText1603() => Cache[1603] ?? LoadText(1603, 50825, 149);
    public static string LookupText1604() => Cache[1604] ?? LoadText(1604, 50974, 23);
    public static string LookupText1605() => Cache[1605] ?? LoadText(1605, 50997, 36);
    public static string LookupText1606() => Cache[1606] ?? LoadText(1606, 51033, 43);
    public static string LookupText1607() => Cache[1607] ?? LoadText(1607, 51076, 19);
    public static string LookupText1608() => Cache[1608] ?? LoadText(1608, 51095, 29);
    public static string LookupText1609() => Cache[1609] ?? LoadText(1609, 51124, 29);
    public static string LookupText1610() => Cache[1610] ?? LoadText(1610, 51153, 70);
    public static string LookupText1611() => Cache[1611] ?? LoadText(1611, 51223, 22);
    /// <summary>
    /// Span 142 from 51245 to 51387, then 1613 takes 18 positions to 51405 and 1614 takes 129 to
    /// 51534. This traces three neighbouring entries through the chain.
    /// </summary>
    public static string LookupText1612() => Cache[1612] ?? LoadText(1612, 51245, 142);
    public static string LookupText1613() => Cache[1613] ?? LoadText(1613, 51387, 18);
    public static string LookupText1614() => Cache[1614] ?? LoadText(1614, 51405, 129);
    public static string LookupText1615() => Cache[1615] ?? LoadText(1615, 51534, 18);
    public static string LookupText1616() => Cache[1616] ?? LoadText(1616, 51552, 17);
    public static string LookupText1617() => Cache[1617] ?? LoadText(1617, 51569, 14);
    public static string LookupText1618() => Cache[1618] ?? LoadText(1618, 51583, 17);
    public static string LookupText1619() => Cache[1619] ?? LoadText(1619, 51600, 18);
    public static string LookupText1620() => Cache[1620] ?? LoadText(1620, 51618, 18);
    public static string LookupText1621() => Cache[1621] ?? LoadText(1621, 51636, 20);
    public static string LookupText1622() => Cache[1622] ?? LoadText(1622, 51656, 7);
    public static string LookupText1623() => Cache[1623] ?? LoadText(1623, 51663, 137);
    public static string LookupText1624() => Cache[1624] ?? LoadText(1624, 51800, 26);
    public static string LookupText1625() => Cache[1625] ?? LoadText(1625, 51826, 26);
    /// <summary>
    /// 51852 + 147 = 51999, which is the start of 1627. The entries are ordered by number, and
    /// their starts therefore rise strictly from line to line.
    /// </summary>
    public static string LookupText1626() => Cache[1626] ?? LoadText(1626, 51852, 147);
    public static string LookupText1627() => Cache[1627] ?? LoadText(1627, 51999, 63);
    public static string LookupText1628() => Cache[1628] ?? LoadText(1628, 52062, 24);
    public static string LookupText1629() => Cache[1629] ?? LoadText(1629, 52086, 144);
    public static string LookupText1630() => Cache[1630] ?? LoadText(1630, 52230, 18);
    public static string LookupText1631() => Cache[1631] ?? LoadText(1631, 52248, 71);
    public static string LookupText1632() => Cache[1632] ?? LoadText(1632, 52319, 15);
    public static string LookupText1633() => Cache[1633] ?? LoadText(1633, 52334, 64);
    public static string LookupText1634() => Cache[1634] ?? LoadText(1634, 52398, 44);
    public static string LookupText1635() => Cache[1635] ?? LoadText(1635, 52442, 15);
    public static string LookupText1636() => Cache[1636] ?? LoadText(1636, 52457, 84);
    public static string LookupText1637() => Cache[1637] ?? LoadText(1637, 52541, 61);
    public static string LookupText1638() => Cache[1638] ?? LoadText(1638, 52602, 68);
    public static string LookupText1639() => Cache[1639] ?? LoadText(1639, 52670, 21);
    public static string LookupText1640() => Cache[1640] ?? LoadText(1640, 52691, 141);
    public static string LookupText1641() => Cache[1641] ?? LoadText(1641, 52832, 18);
    public static string LookupText1642() => Cache[1642] ?? LoadText(1642, 52850, 26);
    public static string LookupText1643() => Cache[1643] ?? LoadText(1643, 52876, 33);
    public static string LookupText1644() => Cache[1644] ?? LoadText(1644, 52909, 38);
    public static string LookupText1645() => Cache[1645] ?? LoadText(1645, 52947, 15);
    public static string LookupText1646() => Cache[1646] ?? LoadText(1646, 52962, 27);
    public static string LookupText1647() => Cache[1647] ?? LoadText(1647, 52989, 18);
    public static string LookupText1648() => Cache[1648] ?? LoadText(1648, 53007, 13);
    public static string LookupText1649() => Cache[1649] ?? LoadText(1649, 53020, 18);
    public static string LookupText1650() => Cache[1650] ?? LoadText(1650, 53038, 19);
    public static string LookupText1651() => Cache[1651] ?? LoadText(1651, 53057, 48);
    /// <summary>
    /// 53105 + 132 = 53237, the start passed by 1653. Because each start depends on every span
    /// before it, any edit inside a method above this one has to be carried all the way down to the
    /// last entry.
    /// </summary>
    public static string LookupText1652() => Cache[1652] ?? LoadText(1652, 53105, 132);
    public static string LookupText1653() => Cache[1653] ?? LoadText(1653, 53237, 35);
    public static string LookupText1654() => Cache[1654] ?? LoadText(1654, 53272, 25);
    public static string LookupText1655() => Cache[1655] ?? LoadText(1655, 53297, 121);
    public static string LookupText1656() => Cache[1656] ?? LoadText(1656, 53418, 16);
    public static string LookupText1657() => Cache[1657] ?? LoadText(1657, 53434, 135);
    public static string LookupText1658() => Cache[1658] ?? LoadText(1658, 53569, 10);
    public static string LookupText1659() => Cache[1659] ?? LoadText(1659, 53579, 15);
    public static string LookupText1660() => Cache[1660] ?? LoadText(1660, 53594, 129);
    public static string LookupText1661() => Cache[1661] ?? LoadText(1661, 53723, 11);
    public static string LookupText1662() => Cache[1662] ?? LoadText(1662, 53734, 20);
    public static string LookupText1663() => Cache[1663] ?? LoadText(1663, 53754, 17);
    public static string LookupText1664() => Cache[1664] ?? LoadText(1664, 53771, 18);
    public static string LookupText1665() => Cache[1665] ?? LoadText(1665, 53789, 137);
    public static string LookupText1666() => Cache[1666] ?? LoadText(1666, 53926, 21);
    public static string LookupText1667() => Cache[1667] ?? LoadText(1667, 53947, 27);
    public static string LookupText1668() => Cache[1668] ?? LoadText(1668, 53974, 21);
    public static string LookupText1669() => Cache[1669] ?? LoadText(1669, 53995, 21);
    public static string LookupText1670() => Cache[1670] ?? LoadText(1670, 54016, 52);
    public static string LookupText1671() => Cache[1671] ?? LoadText(1671, 54068, 15);
    public static string LookupText1672() => Cache[1672] ?? LoadText(1672, 54083, 18);
    public static string LookupText1673() => Cache[1673] ?? LoadText(1673, 54101, 24);
    public static string LookupText1674() => Cache[1674] ?? LoadText(1674, 54125, 18);
    public static string LookupText1675() => Cache[1675] ?? LoadText(1675, 54143, 18);
    public static string LookupText1676() => Cache[1676] ?? LoadText(1676, 54161, 49);
    public static string LookupText1677() => Cache[1677] ?? LoadText(1677, 54210, 73);
    public static string LookupText1678() => Cache[1678] ?? LoadText(1678, 54283, 10);
    /// <summary>
    /// Span 131 from 54293 to 54424, where 1680 begins with span 14. A cached non-null value in
    /// Cache[1679] makes this accessor skip LoadText entirely.
    /// </summary>
    public static string LookupText1679() => Cache[1679] ?? LoadText(1679, 54293, 131);
    public static string LookupText1680() => Cache[1680] ?? LoadText(1680, 54424, 14);
    public static string LookupText1681() => Cache[1681] ?? LoadText(1681, 54438, 32);
    public static string LookupText1682() => Cache[1682] ?? LoadText(1682, 54470, 23);
    public static string LookupText1683() => Cache[1683] ?? LoadText(1683, 54493, 33);
    public static string LookupText1684() => Cache[1684] ?? LoadText(1684, 54526, 10);
    public static string LookupText1685() => Cache[1685] ?? LoadText(1685, 54536, 130);
    public static string LookupText1686() => Cache[1686] ?? LoadText(1686, 54666, 15);
    public static string LookupText1687() => Cache[1687] ?? LoadText(1687, 54681, 12);
    public static string LookupText1688() => Cache[1688] ?? LoadText(1688, 54693, 31);
    public static string LookupText1689() => Cache[1689] ?? LoadText(1689, 54724, 16);
    public static string LookupText1690() => Cache[1690] ?? LoadText(1690, 54740, 16);
    public static string LookupText1691() => Cache[1691] ?? LoadText(1691, 54756, 24);
    public static string LookupText1692() => Cache[1692] ?? LoadText(1692, 54780, 42);
    public static string LookupText1693() => Cache[1693] ?? LoadText(1693, 54822, 18);
    public static string LookupText1694() => Cache[1694] ?? LoadText(1694, 54840, 138);
    public static string LookupText1695() => Cache[1695] ?? LoadText(1695, 54978, 20);
    public static string LookupText1696() => Cache[1696] ?? LoadText(1696, 54998, 14);
    public static string LookupText1697() => Cache[1697] ?? LoadText(1697, 55012, 126);
    public static string LookupText1698() => Cache[1698] ?? LoadText(1698, 55138, 34);
    public static string LookupText1699() => Cache[1699] ?? LoadText(1699, 55172, 26);
    /// <summary>
    /// 55198 + 146 = 55344, the start for 1701. The result type is string and the whole body is a
    /// single expression, so the caller receives either the cached slot or LoadText's return value
    /// unchanged.
    /// </summary>
    public static string LookupText1700() => Cache[1700] ?? LoadText(1700, 55198, 146);
    public static string LookupText1701() => Cache[1701] ?? LoadText(1701, 55344, 24);
    public static string LookupText1702() => Cache[1702] ?? LoadText(1702, 55368, 21);
    public static string LookupText1703() => Cache[1703] ?? LoadText(1703, 55389, 22);
    public static string LookupText1704() => Cache[1704] ?? LoadText(1704, 55411, 22);
    public static string LookupText1705() => Cache[1705] ?? LoadText(1705, 55433, 21);
    public static string LookupText1706() => Cache[1706] ?? LoadText(1706, 55454, 24);
    public static string LookupText1707() => Cache[1707] ?? LoadText(1707, 55478, 21);
    /// <summary>
    /// 1702 through 1710 all have spans of 21 to 24, stepping from 55368 up to 55564. In this
    /// stretch, 1703 and 1704 each add 22, moving 55389 to 55411 and then to 55433.
    /// </summary>
    public static string LookupText1708() => Cache[1708] ?? LoadText(1708, 55499, 22);
    public static string LookupText1709() => Cache[1709] ?? LoadText(1709, 55521, 22);
    public static string LookupText1710() => Cache[1710] ?? LoadText(1710, 55543, 21);
    public static string LookupText1711() => Cache[1711] ?? LoadText(1711, 55564, 15);
    public static string LookupText1712() => Cache[1712] ?? LoadText(1712, 55579, 133);
    public static string LookupText1713() => Cache[1713] ?? LoadText(1713, 55712, 14);
    public static string LookupText1714() => Cache[1714] ?? LoadText(1714, 55726, 16);
    public static string LookupText1715() => Cache[1715] ?? LoadText(1715, 55742, 26);
    public static string LookupText1716() => Cache[1716] ?? LoadText(1716, 55768, 138);
    public static string LookupText1717() => Cache[1717] ?? LoadText(1717, 55906, 34);
    public static string LookupText1718() => Cache[1718] ?? LoadText(1718, 55940, 35);
    public static string LookupText1719() => Cache[1719] ?? LoadText(1719, 55975, 15);
    public static string LookupText1720() => Cache[1720] ?? LoadText(1720, 55990, 133);
    public static string LookupText1721() => Cache[1721] ?? LoadText(1721, 56123, 21);
    public static string LookupText1722() => Cache[1722] ?? LoadText(1722, 56144, 35);
    /// <summary>
    /// 56179 + 149 = 56328, the start of 1724, and this is the second-largest span in the table
    /// after the 158 of 1545.
    /// </summary>
    public static string LookupText1723() => Cache[1723] ?? LoadText(1723, 56179, 149);
    public static string LookupText1724() => Cache[1724] ?? LoadText(1724, 56328, 44);
    public static string LookupText1725() => Cache[1725] ?? LoadText(1725, 56372, 36);
    public static string LookupText1726() => Cache[1726] ?? LoadText(1726, 56408, 65);
    public static string LookupText1727() => Cache[1727] ?? LoadText(1727, 56473, 35);
    public static string LookupText1728() => Cache[1728] ?? LoadText(1728, 56508, 33);
    public static string LookupText1729() => Cache[1729] ?? LoadText(1729, 56541, 24);
    public static string LookupText1730() => Cache[1730] ?? LoadText(1730, 56565, 32);
    public static string LookupText1731() => Cache[1731] ?? LoadText(1731, 56597, 51);
    public static string LookupText1732() => Cache[1732] ?? LoadText(1732, 56648, 17);
    public static string LookupText1733() => Cache[1733] ?? LoadText(1733, 56665, 123);
    public static string LookupText1734() => Cache[1734] ?? LoadText(1734, 56788, 14);
    public static string LookupText1735() => Cache[1735] ?? LoadText(1735, 56802, 13);
    public static string LookupText1736() => Cache[1736] ?? LoadText(1736, 56815, 18);
    public static string LookupText1737() => Cache[1737] ?? LoadText(1737, 56833, 17);
    public static string LookupText1738() => Cache[1738] ?? LoadText(1738, 56850, 129);
    public static string LookupText1739() => Cache[1739] ?? LoadText(1739, 56979, 24);
    public static string LookupText1740() => Cache[1740] ?? LoadText(1740, 57003, 48);
    public static string LookupText1741() => Cache[1741] ?? LoadText(1741, 57051, 7);
    public static string LookupText1742() => Cache[1742] ?? LoadText(1742, 57058, 37);
    public static string LookupText1743() => Cache[1743] ?? LoadText(1743, 57095, 14);
    public static string LookupText1744() => Cache[1744] ?? LoadText(1744, 57109, 8);
    public static string LookupText1745() => Cache[1745] ?? LoadText(1745, 57117, 15);
    public static string LookupText1746() => Cache[1746] ?? LoadText(1746, 57132, 47);
    public static string LookupText1747() => Cache[1747] ?? LoadText(1747, 57179, 34);
    public static string LookupText1748() => Cache[1748] ?? LoadText(1748, 57213, 49);
    /// <summary>
    /// Span 67 takes the chain from 57262 to 57329. 1754 also has span 67 and runs from 57478 to
    /// 57545, which shows again that an equal span never shares a start.
    /// </summary>
    public static string LookupText1749() => Cache[1749] ?? LoadText(1749, 57262, 67);
    public static string LookupText1750() => Cache[1750] ?? LoadText(1750, 57329, 35);
    public static string LookupText1751() => Cache[1751] ?? LoadText(1751, 57364, 31);
    public static string LookupText1752() => Cache[1752] ?? LoadText(1752, 57395, 49);
    public static string LookupText1753() => Cache[1753] ?? LoadText(1753, 57444, 34);
    public static string LookupText1754() => Cache[1754] ?? LoadText(1754, 57478, 67);
    public static string LookupText1755() => Cache[1755] ?? LoadText(1755, 57545, 27);
    public static string LookupText1756() => Cache[1756] ?? LoadText(1756, 57572, 21);
    public static string LookupText1757() => Cache[1757] ?? LoadText(1757, 57593, 62);
    public static string LookupText1758() => Cache[1758] ?? LoadText(1758, 57655, 81);
    public static string LookupText1759() => Cache[1759] ?? LoadText(1759, 57736, 24);
    public static string LookupText1760() => Cache[1760] ?? LoadText(1760, 57760, 25);
    public static string LookupText1761() => Cache[1761] ?? LoadText(1761, 57785, 19);
    public static string LookupText1762() => Cache[1762] ?? LoadText(1762, 57804, 23);
    public static string LookupText1763() => Cache[1763] ?? LoadText(1763, 57827, 33);
    public static string LookupText1764() => Cache[1764] ?? LoadText(1764, 57860, 20);
    public static string LookupText1765() => Cache[1765] ?? LoadText(1765, 57880, 24);
    public static string LookupText1766() => Cache[1766] ?? LoadText(1766, 57904, 43);
    public static string LookupText1767() => Cache[1767] ?? LoadText(1767, 57947, 16);
    public static string LookupText1768() => Cache[1768] ?? LoadText(1768, 57963, 55);
    public static string LookupText1769() => Cache[1769] ?? LoadText(1769, 58018, 48);
    public static string LookupText1770() => Cache[1770] ?? LoadText(1770, 58066, 56);
    public static string LookupText1771() => Cache[1771] ?? LoadText(1771, 58122, 53);
    public static string LookupText1772() => Cache[1772] ?? LoadText(1772, 58175, 7);
    /// <summary>
    /// 58182 + 111 = 58293, which is where 1774 begins. It sits just after 1772, a span-7 entry
    /// that ends at 58182.
    /// </summary>
    public static string LookupText1773() => Cache[1773] ?? LoadText(1773, 58182, 111);
    public static string LookupText1774() => Cache[1774] ?? LoadText(1774, 58293, 36);
    public static string LookupText1775() => Cache[1775] ?? LoadText(1775, 58329, 25);
    public static string LookupText1776() => Cache[1776] ?? LoadText(1776, 58354, 47);
    public static string LookupText1777() => Cache[1777] ?? LoadText(1777, 58401, 14);
    public static string LookupText1778() => Cache[1778] ?? LoadText(1778, 58415, 43);
    public static string LookupText1779() => Cache[1779] ?? LoadText(1779, 58458, 56);
    public static string LookupText1780() => Cache[1780] ?? LoadText(1780, 58514, 32);
    public static string LookupText1781() => Cache[1781] ?? LoadText(1781, 58546, 41);
    public static string LookupText1782() => Cache[1782] ?? LoadText(1782, 58587, 45);
    public static string LookupText1783() => Cache[1783] ?? LoadText(1783, 58632, 67);
    public static string LookupText1784() => Cache[1784] ?? LoadText(1784, 58699, 11);
    public static string LookupText1785() => Cache[1785] ?? LoadText(1785, 58710, 12);
    public static string LookupText1786() => Cache[1786] ?? LoadText(1786, 58722, 30);
    public static string LookupText1787() => Cache[1787] ?? LoadText(1787, 58752, 54);
    /// <summary>
    /// A run of tiny spans begins here. 1788 to 1794 take 4, 5, 4, 7, 6, 8 and 7 positions, which
    /// add up to 41, and 58806 + 41 = 58847 is exactly the start of 1795.
    /// </summary>
    public static string LookupText1788() => Cache[1788] ?? LoadText(1788, 58806, 4);
    public static string LookupText1789() => Cache[1789] ?? LoadText(1789, 58810, 5);
    public static string LookupText1790() => Cache[1790] ?? LoadText(1790, 58815, 4);
    public static string LookupText1791() => Cache[1791] ?? LoadText(1791, 58819, 7);
    public static string LookupText1792() => Cache[1792] ?? LoadText(1792, 58826, 6);
    public static string LookupText1793() => Cache[1793] ?? LoadText(1793, 58832, 8);
    public static string LookupText1794() => Cache[1794] ?? LoadText(1794, 58840, 7);
    /// <summary>
    /// After the short run the chain continues at 58847 with span 77 and reaches 58924, where 1796
    /// starts with span 42.
    /// </summary>
    public static string LookupText1795() => Cache[1795] ?? LoadText(1795, 58847, 77);
    public static string LookupText1796() => Cache[1796] ?? LoadText(1796, 58924, 42);
    public static string LookupText1797() => Cache[1797] ?? LoadText(1797, 58966, 40);
    public static string LookupText1798() => Cache[1798] ?? LoadText(1798, 59006, 22);
    public static string LookupText1799() => Cache[1799] ?? LoadText(1799, 59028, 23);
    public static string LookupText1800() => Cache[1800] ?? LoadText(1800, 59051, 18);
    public static string LookupText1801() => Cache[1801] ?? LoadText(1801, 59069, 19);
    public static string LookupText1802() => Cache[1802] ?? LoadText(1802, 59088, 17);
    public static string LookupText1803() => Cache[1803] ?? LoadText(1803, 59105, 18);
    public static string LookupText1804() => Cache[1804] ?? LoadText(1804, 59123, 15);
    /// <summary>
    /// Span 5 from 59138 to 59143, followed by 1806 with span 22 ending at 59165. Short and long
    /// spans both follow the same end-equals-next-start rule.
    /// </summary>
    public static string LookupText1805() => Cache[1805] ?? LoadText(1805, 59138, 5);
    public static string LookupText1806() => Cache[1806] ?? LoadText(1806, 59143, 22);
    public static string LookupText1807() => Cache[1807] ?? LoadText(1807, 59165, 33);
    public static string LookupText1808() => Cache[1808] ?? LoadText(1808, 59198, 42);
    public static string LookupText1809() => Cache[1809] ?? LoadText(1809, 59240, 63);
    public static string LookupText1810() => Cache[1810] ?? LoadText(1810, 59303, 24);
    public static string LookupText1811() => Cache[1811] ?? LoadText(1811, 59327, 53);
    public static string LookupText1812() => Cache[1812] ?? LoadText(1812, 59380, 31);
    public static string LookupText1813() => Cache[1813] ?? LoadText(1813, 59411, 56);
    /// <summary>
    /// 59467 + 94 = 59561, which is the start of 1815. The preceding entries 1811 to 1813 add 53,
    /// 31 and 56, taking the chain from 59327 to 59467.
    /// </summary>
    public static string LookupText1814() => Cache[1814] ?? LoadText(1814, 59467, 94);
    public static string LookupText1815() => Cache[1815] ?? LoadText(1815, 59561, 24);
    public static string LookupText1816() => Cache[1816] ?? LoadText(1816, 59585, 32);
    public static string LookupText1817() => Cache[1817] ?? LoadText(1817, 59617, 7);
    public static string LookupText1818() => Cache[1818] ?? LoadText(1818, 59624, 86);
    public static string LookupText1819() => Cache[1819] ?? LoadText(1819, 59710, 31);
    public static string LookupText1820() => Cache[1820] ?? LoadText(1820, 59741, 33);
    public static string LookupText1821() => Cache[1821] ?? LoadText(1821, 59774, 50);
    public static string LookupText1822() => Cache[1822] ?? LoadText(1822, 59824, 14);
    /// <summary>
    /// 59838 + 115 = 59953, where 1824 starts. This is the last long span before the table ends.
    /// </summary>
    public static string LookupText1823() => Cache[1823] ?? LoadText(1823, 59838, 115);
    public static string LookupText1824() => Cache[1824] ?? LoadText(1824, 59953, 17);
    /// <summary>
    /// The final entry covers 59970 to 59987. Across the 354 entries the spans add up to 59987 −
    /// 46083 = 13904 positions, and an entry placed after this one would need to start at 59987 to
    /// keep the chain unbroken.
    /// </summary>
    public static string LookupText1825() => Cache[1825] ?? LoadText(1825, 59970, 17);
}

/*
 * Holds a fixed set of IdentifierPair values as public readonly fields, plus one boolean flag, and
 * hands the pairs out either lazily through reflection or as one cached, sorted array.
 * EnumerateEntries walks the public instance fields and yields each one whose type is
 * IdentifierPair. ToEntryArray drains that enumeration once, sorts the result with CompareEntries
 * and stores it in the private entries field, so later calls return the same array without
 * reflecting again. Pairs are found by field type rather than by name, so adding or removing a
 * public IdentifierPair field changes both outputs with no other edit. The flag accessors are
 * independent of the pairs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed partial class Context
{
    /// <summary>
    /// Each Context instance runs these initializers before any constructor body, so every instance
    /// builds its own pairs. Being readonly, the fields cannot be reassigned by C# code after
    /// construction. Across the 213 fields declared here, the second constructor argument ranges
    /// from 0 to 12, and 1 is the most common value.
    /// </summary>
    public readonly IdentifierPair Entry000 = new IdentifierPair(-1924855946, 1);
    public readonly IdentifierPair Entry001 = new IdentifierPair(1551771719, 1);
    public readonly IdentifierPair Entry002 = new IdentifierPair(666677441, 1);
    public readonly IdentifierPair Entry003 = new IdentifierPair(-1640278810, 5);
    public readonly IdentifierPair Entry004 = new IdentifierPair(1533596916, 1);
    public readonly IdentifierPair Entry005 = new IdentifierPair(971777210, 1);
    public readonly IdentifierPair Entry006 = new IdentifierPair(155500062, 1);
    public readonly IdentifierPair Entry007 = new IdentifierPair(-1514766907, 1);
    public readonly IdentifierPair Entry008 = new IdentifierPair(-996512316, 5);
    public readonly IdentifierPair Entry009 = new IdentifierPair(-1322895914, 1);
    public readonly IdentifierPair Entry010 = new IdentifierPair(-2087860400, 1);
    public readonly IdentifierPair Entry011 = new IdentifierPair(-398835809, 1);
    public readonly IdentifierPair Entry012 = new IdentifierPair(-1916351681, 1);
    public readonly IdentifierPair Entry013 = new IdentifierPair(1666471647, 1);
    public readonly IdentifierPair Entry014 = new IdentifierPair(-1482828134, 10);
    public readonly IdentifierPair Entry015 = new IdentifierPair(1108830252, 7);
    public readonly IdentifierPair Entry016 = new IdentifierPair(2089310149, 1);
    public readonly IdentifierPair Entry017 = new IdentifierPair(316440774, 6);
    public readonly IdentifierPair Entry018 = new IdentifierPair(-2015284531, 1);
    public readonly IdentifierPair Entry019 = new IdentifierPair(484566064, 6);
    public readonly IdentifierPair Entry020 = new IdentifierPair(1511000722, 3);
    public readonly IdentifierPair Entry021 = new IdentifierPair(-1350558491, 5);
    public readonly IdentifierPair Entry022 = new IdentifierPair(-1988427602, 4);
    public readonly IdentifierPair Entry023 = new IdentifierPair(-1418873371, 1);
    public readonly IdentifierPair Entry024 = new IdentifierPair(1068610310, 1);
    public readonly IdentifierPair Entry025 = new IdentifierPair(1166581389, 6);
    public readonly IdentifierPair Entry026 = new IdentifierPair(-677207032, 1);
    public readonly IdentifierPair Entry027 = new IdentifierPair(1627584426, 5);
    public readonly IdentifierPair Entry028 = new IdentifierPair(630500888, 1);
    public readonly IdentifierPair Entry029 = new IdentifierPair(147954654, 1);
    public readonly IdentifierPair Entry030 = new IdentifierPair(703023806, 1);
    public readonly IdentifierPair Entry031 = new IdentifierPair(75960848, 1);
    public readonly IdentifierPair Entry032 = new IdentifierPair(-247412896, 6);
    public readonly IdentifierPair Entry033 = new IdentifierPair(-1007541494, 1);
    public readonly IdentifierPair Entry034 = new IdentifierPair(-442760130, 1);
    public readonly IdentifierPair Entry035 = new IdentifierPair(2027442037, 1);
    public readonly IdentifierPair Entry036 = new IdentifierPair(-1632168981, 1);
    public readonly IdentifierPair Entry037 = new IdentifierPair(647104473, 1);
    public readonly IdentifierPair Entry038 = new IdentifierPair(106608844, 7);
    public readonly IdentifierPair Entry039 = new IdentifierPair(-106754386, 1);
    public readonly IdentifierPair Entry040 = new IdentifierPair(-307462147, 1);
    public readonly IdentifierPair Entry041 = new IdentifierPair(597060401, 7);
    public readonly IdentifierPair Entry042 = new IdentifierPair(1499492653, 6);
    public readonly IdentifierPair Entry043 = new IdentifierPair(-1003036790, 6);
    public readonly IdentifierPair Entry044 = new IdentifierPair(1226806941, 3);
    public readonly IdentifierPair Entry045 = new IdentifierPair(-233880356, 6);
    public readonly IdentifierPair Entry046 = new IdentifierPair(-1746442150, 1);
    public readonly IdentifierPair Entry047 = new IdentifierPair(16769160, 1);
    public readonly IdentifierPair Entry048 = new IdentifierPair(1837425719, 1);
    public readonly IdentifierPair Entry049 = new IdentifierPair(-1331751656, 6);
    public readonly IdentifierPair Entry050 = new IdentifierPair(-1156283502, 1);
    public readonly IdentifierPair Entry051 = new IdentifierPair(176228133, 1);
    public readonly IdentifierPair Entry052 = new IdentifierPair(1888707328, 1);
    public readonly IdentifierPair Entry053 = new IdentifierPair(-1006735372, 1);
    public readonly IdentifierPair Entry054 = new IdentifierPair(-2089726281, 9);
    public readonly IdentifierPair Entry055 = new IdentifierPair(-197178813, 1);
    public readonly IdentifierPair Entry056 = new IdentifierPair(567086384, 1);
    public readonly IdentifierPair Entry057 = new IdentifierPair(805947318, 1);
    public readonly IdentifierPair Entry058 = new IdentifierPair(-998029996, 1);
    public readonly IdentifierPair Entry059 = new IdentifierPair(2035656649, 6);
    public readonly IdentifierPair Entry060 = new IdentifierPair(1326679935, 5);
    public readonly IdentifierPair Entry061 = new IdentifierPair(281799832, 1);
    public readonly IdentifierPair Entry062 = new IdentifierPair(2032347364, 1);
    public readonly IdentifierPair Entry063 = new IdentifierPair(-1525877275, 1);
    public readonly IdentifierPair Entry064 = new IdentifierPair(-1286575213, 6);
    public readonly IdentifierPair Entry065 = new IdentifierPair(-134734886, 6);
    public readonly IdentifierPair Entry066 = new IdentifierPair(-2117282450, 1);
    public readonly IdentifierPair Entry067 = new IdentifierPair(704401322, 1);
    public readonly IdentifierPair Entry068 = new IdentifierPair(1725285125, 1);
    public readonly IdentifierPair Entry069 = new IdentifierPair(372072802, 1);
    public readonly IdentifierPair Entry070 = new IdentifierPair(-534722765, 1);
    public readonly IdentifierPair Entry071 = new IdentifierPair(-1107058, 6);
    public readonly IdentifierPair Entry072 = new IdentifierPair(-1328314242, 1);
    public readonly IdentifierPair Entry073 = new IdentifierPair(1394524725, 1);
    public readonly IdentifierPair Entry074 = new IdentifierPair(-842492874, 1);
    public readonly IdentifierPair Entry075 = new IdentifierPair(-804628562, 6);
    public readonly IdentifierPair Entry076 = new IdentifierPair(2096571263, 1);
    public readonly IdentifierPair Entry077 = new IdentifierPair(1658597863, 6);
    public readonly IdentifierPair Entry078 = new IdentifierPair(770138541, 1);
    public readonly IdentifierPair Entry079 = new IdentifierPair(-798419522, 1);
    public readonly IdentifierPair Entry080 = new IdentifierPair(360636413, 1);
    public readonly IdentifierPair Entry081 = new IdentifierPair(1376158104, 1);
    public readonly IdentifierPair Entry082 = new IdentifierPair(-634323122, 6);
    public readonly IdentifierPair Entry083 = new IdentifierPair(2008173801, 1);
    public readonly IdentifierPair Entry084 = new IdentifierPair(-891234330, 1);
    public readonly IdentifierPair Entry085 = new IdentifierPair(-32922734, 1);
    public readonly IdentifierPair Entry086 = new IdentifierPair(1577505729, 6);
    public readonly IdentifierPair Entry087 = new IdentifierPair(1853113541, 1);
    public readonly IdentifierPair Entry088 = new IdentifierPair(-1527256965, 1);
    public readonly IdentifierPair Entry089 = new IdentifierPair(2056657457, 1);
    public readonly IdentifierPair Entry090 = new IdentifierPair(1120402005, 1);
    public readonly IdentifierPair Entry091 = new IdentifierPair(1231078698, 1);
    public readonly IdentifierPair Entry092 = new IdentifierPair(1268524993, 1);
    public readonly IdentifierPair Entry093 = new IdentifierPair(1512741700, 6);
    public readonly IdentifierPair Entry094 = new IdentifierPair(-2064819301, 1);
    public readonly IdentifierPair Entry095 = new IdentifierPair(-812615945, 6);
    public readonly IdentifierPair Entry096 = new IdentifierPair(-734100158, 1);
    public readonly IdentifierPair Entry097 = new IdentifierPair(-277850591, 1);
    public readonly IdentifierPair Entry098 = new IdentifierPair(240504887, 1);
    public readonly IdentifierPair Entry099 = new IdentifierPair(1418852877, 1);
    public readonly IdentifierPair Entry100 = new IdentifierPair(-71046817, 1);
    public readonly IdentifierPair Entry101 = new IdentifierPair(1631676771, 1);
    public readonly IdentifierPair Entry102 = new IdentifierPair(1313921900, 1);
    public readonly IdentifierPair Entry103 = new IdentifierPair(-1146074739, 6);
    public readonly IdentifierPair Entry104 = new IdentifierPair(-1684936180, 7);
    public readonly IdentifierPair Entry105 = new IdentifierPair(1263340187, 1);
    public readonly IdentifierPair Entry106 = new IdentifierPair(-393095081, 1);
    public readonly IdentifierPair Entry107 = new IdentifierPair(-98829034, 1);
    public readonly IdentifierPair Entry108 = new IdentifierPair(1358787295, 7);
    public readonly IdentifierPair Entry109 = new IdentifierPair(-1080033648, 1);
    public readonly IdentifierPair Entry110 = new IdentifierPair(934090821, 9);
    public readonly IdentifierPair Entry111 = new IdentifierPair(1095902857, 1);
    public readonly IdentifierPair Entry112 = new IdentifierPair(1907165844, 1);
    public readonly IdentifierPair Entry113 = new IdentifierPair(-1378328641, 1);
    public readonly IdentifierPair Entry114 = new IdentifierPair(-1593278183, 1);
    public readonly IdentifierPair Entry115 = new IdentifierPair(-1740702184, 6);
    public readonly IdentifierPair Entry116 = new IdentifierPair(-1607225619, 6);
    public readonly IdentifierPair Entry117 = new IdentifierPair(-1234569188, 6);
    public readonly IdentifierPair Entry118 = new IdentifierPair(763572102, 3);
    public readonly IdentifierPair Entry119 = new IdentifierPair(-847676638, 3);
    public readonly IdentifierPair Entry120 = new IdentifierPair(-351723124, 1);
    public readonly IdentifierPair Entry121 = new IdentifierPair(721209468, 1);
    public readonly IdentifierPair Entry122 = new IdentifierPair(2108090441, 1);
    public readonly IdentifierPair Entry123 = new IdentifierPair(297620767, 1);
    public readonly IdentifierPair Entry124 = new IdentifierPair(756548002, 1);
    public readonly IdentifierPair Entry125 = new IdentifierPair(1637441015, 1);
    public readonly IdentifierPair Entry126 = new IdentifierPair(-227263123, 1);
    public readonly IdentifierPair Entry127 = new IdentifierPair(1843147339, 1);
    public readonly IdentifierPair Entry128 = new IdentifierPair(-2095733541, 1);
    public readonly IdentifierPair Entry129 = new IdentifierPair(-1654723713, 2);
    public readonly IdentifierPair Entry130 = new IdentifierPair(1055456157, 1);
    public readonly IdentifierPair Entry131 = new IdentifierPair(-1016307785, 5);
    public readonly IdentifierPair Entry132 = new IdentifierPair(207054699, 1);
    public readonly IdentifierPair Entry133 = new IdentifierPair(-1272658932, 1);
    public readonly IdentifierPair Entry134 = new IdentifierPair(-795431189, 1);
    public readonly IdentifierPair Entry135 = new IdentifierPair(528162201, 6);
    public readonly IdentifierPair Entry136 = new IdentifierPair(-1894889276, 6);
    public readonly IdentifierPair Entry137 = new IdentifierPair(-1451945848, 1);
    public readonly IdentifierPair Entry138 = new IdentifierPair(-585152121, 10);
    public readonly IdentifierPair Entry139 = new IdentifierPair(1010667902, 1);
    public readonly IdentifierPair Entry140 = new IdentifierPair(-405789721, 1);
    public readonly IdentifierPair Entry141 = new IdentifierPair(-1021753253, 1);
    public readonly IdentifierPair Entry142 = new IdentifierPair(-1325556437, 1);
    public readonly IdentifierPair Entry143 = new IdentifierPair(1060379875, 3);
    public readonly IdentifierPair Entry144 = new IdentifierPair(1026230179, 1);
    public readonly IdentifierPair Entry145 = new IdentifierPair(139709097, 1);
    public readonly IdentifierPair Entry146 = new IdentifierPair(1789667543, 5);
    public readonly IdentifierPair Entry147 = new IdentifierPair(-1727958666, 6);
    public readonly IdentifierPair Entry148 = new IdentifierPair(-1479036457, 6);
    public readonly IdentifierPair Entry149 = new IdentifierPair(1489359507, 1);
    public readonly IdentifierPair Entry150 = new IdentifierPair(782033703, 1);
    public readonly IdentifierPair Entry151 = new IdentifierPair(1166117323, 1);
    /// <summary>
    /// Backing store for GetFlag and SetFlag, starting false like any bool field. It is private, so
    /// the public-only scan in EnumerateEntries skips it even though it sits among the pair fields.
    /// </summary>
    private bool flagValue;
    public readonly IdentifierPair Entry152 = new IdentifierPair(-1935542385, 1);
    public readonly IdentifierPair Entry153 = new IdentifierPair(1928427394, 1);
    public readonly IdentifierPair Entry154 = new IdentifierPair(-1045974078, 7);
    public readonly IdentifierPair Entry155 = new IdentifierPair(1057021228, 1);
    public readonly IdentifierPair Entry156 = new IdentifierPair(-476086166, 1);
    public readonly IdentifierPair Entry157 = new IdentifierPair(-1561314862, 1);
    public readonly IdentifierPair Entry158 = new IdentifierPair(-1303772535, 1);
    public readonly IdentifierPair Entry159 = new IdentifierPair(-299644391, 1);
    public readonly IdentifierPair Entry160 = new IdentifierPair(-835910608, 5);
    public readonly IdentifierPair Entry161 = new IdentifierPair(736859329, 1);
    public readonly IdentifierPair Entry162 = new IdentifierPair(-1202716646, 1);
    public readonly IdentifierPair Entry163 = new IdentifierPair(-1930844075, 1);
    public readonly IdentifierPair Entry164 = new IdentifierPair(-2021141690, 5);
    public readonly IdentifierPair Entry165 = new IdentifierPair(-1543998708, 1);
    public readonly IdentifierPair Entry166 = new IdentifierPair(-1012831393, 6);
    public readonly IdentifierPair Entry167 = new IdentifierPair(-305064201, 1);
    public readonly IdentifierPair Entry168 = new IdentifierPair(1663182404, 1);
    public readonly IdentifierPair Entry169 = new IdentifierPair(691315804, 1);
    public readonly IdentifierPair Entry170 = new IdentifierPair(-27782522, 1);
    public readonly IdentifierPair Entry171 = new IdentifierPair(1896930008, 1);
    public readonly IdentifierPair Entry172 = new IdentifierPair(1972620931, 1);
    public readonly IdentifierPair Entry173 = new IdentifierPair(-1623307978, 0);
    public readonly IdentifierPair Entry174 = new IdentifierPair(-1088361987, 1);
    public readonly IdentifierPair Entry175 = new IdentifierPair(-1578220463, 1);
    /// <summary>
    /// Lazily filled cache for ToEntryArray: it stays null until the first call, then holds the
    /// sorted array for the rest of the instance's life. It is private and array-typed, so
    /// EnumerateEntries never yields it.
    /// </summary>
    private IdentifierPair[] entries;
    public readonly IdentifierPair Entry176 = new IdentifierPair(-470293191, 1);
    public readonly IdentifierPair Entry177 = new IdentifierPair(168871061, 1);
    public readonly IdentifierPair Entry178 = new IdentifierPair(-1118846581, 1);
    public readonly IdentifierPair Entry179 = new IdentifierPair(1209873975, 5);
    public readonly IdentifierPair Entry180 = new IdentifierPair(1123249930, 1);
    public readonly IdentifierPair Entry181 = new IdentifierPair(-1826548497, 1);
    public readonly IdentifierPair Entry182 = new IdentifierPair(1054875277, 1);
    public readonly IdentifierPair Entry183 = new IdentifierPair(-533554725, 1);
    public readonly IdentifierPair Entry184 = new IdentifierPair(1847607560, 6);
    public readonly IdentifierPair Entry185 = new IdentifierPair(-1264857393, 1);
    public readonly IdentifierPair Entry186 = new IdentifierPair(735467793, 1);
    public readonly IdentifierPair Entry187 = new IdentifierPair(-888100716, 6);
    public readonly IdentifierPair Entry188 = new IdentifierPair(-1682791092, 1);
    public readonly IdentifierPair Entry189 = new IdentifierPair(697710439, 1);
    public readonly IdentifierPair Entry190 = new IdentifierPair(2072902119, 1);
    public readonly IdentifierPair Entry191 = new IdentifierPair(1227383859, 5);
    public readonly IdentifierPair Entry192 = new IdentifierPair(-2083946157, 5);
    public readonly IdentifierPair Entry193 = new IdentifierPair(-2041895281, 3);
    public readonly IdentifierPair Entry194 = new IdentifierPair(-1620376109, 6);
    public readonly IdentifierPair Entry195 = new IdentifierPair(-250782891, 1);
    public readonly IdentifierPair Entry196 = new IdentifierPair(1229208495, 1);
    public readonly IdentifierPair Entry197 = new IdentifierPair(-980086331, 1);
    public readonly IdentifierPair Entry198 = new IdentifierPair(-1687804442, 6);
    public readonly IdentifierPair Entry199 = new IdentifierPair(-977175730, 1);
    public readonly IdentifierPair Entry200 = new IdentifierPair(1458955935, 1);
    public readonly IdentifierPair Entry201 = new IdentifierPair(-1029218275, 1);
    public readonly IdentifierPair Entry202 = new IdentifierPair(-1454297430, 1);
    public readonly IdentifierPair Entry203 = new IdentifierPair(-944164098, 1);
    public readonly IdentifierPair Entry204 = new IdentifierPair(1812230808, 5);
    public readonly IdentifierPair Entry205 = new IdentifierPair(-1336791357, 1);
    public readonly IdentifierPair Entry206 = new IdentifierPair(1201552704, 12);
    public readonly IdentifierPair Entry207 = new IdentifierPair(-27071203, 1);
    public readonly IdentifierPair Entry208 = new IdentifierPair(1009923453, 1);
    public readonly IdentifierPair Entry209 = new IdentifierPair(302716554, 6);
    public readonly IdentifierPair Entry210 = new IdentifierPair(1764419952, 1);
    public readonly IdentifierPair Entry211 = new IdentifierPair(-1576431095, 5);
    public readonly IdentifierPair Entry212 = new IdentifierPair(1240071230, 1);

    /// <summary>
    /// Yields the value of each public instance field whose declared type is exactly
    /// IdentifierPair, reading it through FieldInfo.GetValue when the iterator advances. Nothing is
    /// read until the caller enumerates, and each new enumeration repeats the reflection.
    /// </summary>
    public IEnumerable<IdentifierPair> EnumerateEntries()
    {
        // Context is sealed, so GetType always returns Context itself. Reflection does not promise
        // any particular field order, which is why ToEntryArray sorts instead of relying on
        // declaration order.
        foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // This is an exact type match, so a field of any other type, including
            // IdentifierPair[], is skipped.
            if (field.FieldType == typeof(IdentifierPair))
            {
                // GetValue returns object, so the cast is needed to turn the value back into an
                // IdentifierPair.
                yield return (IdentifierPair)field.GetValue(this);
            }
        }
    }

    /// <summary>
    /// Returns the last value passed to SetFlag, or false if SetFlag was never called on this
    /// instance.
    /// </summary>
    public bool GetFlag()
    {
        return flagValue;
    }

    /// <summary>
    /// Overwrites only the flag; it does not touch the entry fields or clear the array cached by
    /// ToEntryArray.
    /// </summary>
    public void SetFlag(bool value)
    {
        flagValue = value;
    }

    /// <summary>
    /// Returns every pair found by EnumerateEntries, ordered by CompareEntries, and builds the
    /// array only on the first call. Later calls return that same array instance, so a caller that
    /// writes into it changes what every other caller sees. Copy it first if you need to reorder or
    /// edit it.
    /// </summary>
    public IdentifierPair[] ToEntryArray()
    {
        // This first check runs without the lock, which keeps every call after the cache is filled
        // cheap.
        if (entries == null)
        {
            // Locking on the instance stops two threads racing on the first call from both
            // building the array. Any other code that locks on the same Context contends with this
            // lock.
            lock (this)
            {
                // The second check inside the lock stops a thread that waited here from rebuilding
                // an array the first thread already stored.
                if (entries == null)
                {
                    // A capacity of 256 covers the 213 pair fields declared here, so the list does
                    // not grow while it fills.
                    List<IdentifierPair> list = new List<IdentifierPair>(256);
                    foreach (IdentifierPair entry in EnumerateEntries())
                    {
                        list.Add(entry);
                    }
                    // Sorting gives an order that does not depend on reflection order. List.Sort
                    // is not a stable sort, so pairs that CompareEntries rates equal may land in
                    // either order.
                    list.Sort(CompareEntries);
                    // The field is assigned only after the list is complete and sorted, so it goes
                    // straight from null to a finished array and never refers to a partly filled
                    // one.
                    entries = list.ToArray();
                }
            }
        }
        // Returns the cached reference, not a copy.
        return entries;
    }
}

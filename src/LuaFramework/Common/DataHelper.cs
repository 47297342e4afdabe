using System;

namespace LuaFramework.Common
{
    public class DataHelper
    {
        /// <summary>
        /// True when version a is higher than b ("1.0.10" > "v1.0.9"); a leading letter is ignored,
        /// missing parts count as 0, parts that are not numbers compare as text.
        /// </summary>
        public static bool IsVersionHigh(string a, string b)
        {
            string[] pa = Trim(a).Split('.');
            string[] pb = Trim(b).Split('.');
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                string sa = i < pa.Length ? pa[i] : "0";
                string sb = i < pb.Length ? pb[i] : "0";
                int cmp;
                long na, nb;
                if (long.TryParse(sa, out na) && long.TryParse(sb, out nb))
                    cmp = na.CompareTo(nb);
                else
                    cmp = string.CompareOrdinal(sa, sb);
                if (cmp != 0)
                    return cmp > 0;
            }
            return false;
        }

        private static string Trim(string v)
        {
            v = (v ?? string.Empty).Trim();
            return v.TrimStart('v', 'V');
        }
    }
}

/*
 * Extension method that joins a list's items into one string.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text;

using PM.Settings;

namespace PM.Utils
{
    public static class Utils
    {
        public static string ListToDelimitedString<T>(this List<T> list, char delimiter = ',')
        {
            var builder = new StringBuilder();
            for (int i = 0; i < list.Count; i++)
            {
                builder.Append(list[i]);
                // The delimiter goes only between items, so [1,2,3] gives "1,2,3" and an empty
                // list gives "".
                if (i != list.Count - 1)
                {
                    builder.Append(delimiter);
                }
            }
            return builder.ToString();
        }
    }
}

using System;
using System.Globalization;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Enum conversions
    /// </summary>
    public static class EnumMethod
    {
        /// <summary>
        /// Reads an enum from its number; a name or an undefined number is refused
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="inNumber">Number text</param>
        /// <param name="outValue">Member read</param>
        /// <returns>true: a defined member</returns>
        public static bool TryParse_Number<T>(string inNumber, out T outValue) where T : struct, Enum
        {
            outValue = default(T);
            long number;
            if (!long.TryParse(inNumber, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
            {
                return false;
            }
            T value = (T)Enum.ToObject(typeof(T), number);
            if (!Enum.IsDefined(typeof(T), value))
            {
                return false;
            }
            outValue = value;
            return true;
        }
    }
}

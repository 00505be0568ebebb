/*
 * Steps enum values forward or back with wraparound, and wraps Enum parsing, naming and listing;
 * the ref overload of AdjustValue reassigns through the value-returning one.
 */
using UnityEngine;
using Galroza.Utils;

/// <summary>
///     EnumUtils
///     provides general helpers related to Enum types
/// </summary>
namespace Galroza.Utils
{
    public class EnumUtils
    {
        public static T AdjustValue<T>(T initialValue, int adjustBy) where T : struct, System.IConvertible
        {
            // Wrapping treats the values as 0 through the name count minus one, and the unbox to
            // int needs an int-backed enum.
            int numTypes = System.Enum.GetNames(typeof(T)).Length;

            // get data as a number
            int dataAsNumber = (int)(object)initialValue;
            dataAsNumber = (dataAsNumber + adjustBy) % numTypes;
            // The C# remainder keeps the sign of the left operand: with four names, value 1 and
            // adjustBy -3 give -2, which is lifted to 2.
            if (dataAsNumber < 0)
            {
                dataAsNumber += numTypes;
            }

            // now return that number as a state
            return (T)(object)dataAsNumber;
        }

        public static void AdjustValue<T>(ref T enumValue, int adjustBy) where T : struct, System.IConvertible
        {
            enumValue = AdjustValue<T>(enumValue, adjustBy);
        }

        public static T Parse<T>(string enumName)
        {
            return (T)System.Enum.Parse(typeof(T), enumName);
        }

        /// <summary>
        /// Any exception from Parse, such as an unknown or differently cased name, is swallowed,
        /// and the result is the value 0.
        /// </summary>
        public static T SafeParse<T>(string enumName)
        {
            try
            {
                return (T)System.Enum.Parse(typeof(T), enumName);
            }
            catch
            {
            }

            // return default of 0
            return (T)(object)0;
        }

        public static int GetCount<T>()
        {
            return System.Enum.GetNames(typeof(T)).Length;
        }

        public static string[] GetNames<T>()
        {
            return System.Enum.GetNames(typeof(T));
        }

        public static T[] GetValues<T>()
        {
            return System.Enum.GetValues(typeof(T)) as T[];
        }

        // shortened versions
        public static T[] ToArray<T>()
        {
            return System.Enum.GetValues(typeof(T)) as T[];
        }
    }
}

using System.Text.RegularExpressions;
using System.Linq;
using Galroza.Utils;

/// <summary>
///     StringUtils
///     provides general helpers related to strings
/// </summary>
namespace Galroza.Utils
{
    public class StringUtils
    {
        // counts the number of arguments that need to be
        // filled for a string localize
        // repeats are counted each time
        public static int GetStringArgsCount(string input)
        {
            // Matches an opening brace and one digit after an even run of braces, so "{{0}" is
            // skipped. Example: "{0} {1} {0}" gives 3.
            MatchCollection m = Regex.Matches(input, @"(?<!\{)(?>\{\{)*\{\d(.*?)");
            return m.Count;
        }

        // counts the number of arguments that need to be
        // filled for a string localize
        // ok with repeats (counts unique instances only)
        public static int GetStringArgsUniqueCount(string input)
        {
            MatchCollection m = Regex.Matches(input, @"(?<!\{)(?>\{\{)*\{\d(.*?)");
            // Distinct compares matched text, so "{0} {1} {0}" gives 2. Only the first digit is
            // captured, so "{1}" and "{12}" match alike.
            return (from Match n in m.OfType<Match>() select n.Value).Distinct().Count();
        }
    }
}

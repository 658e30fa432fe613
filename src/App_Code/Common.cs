/*
 * Parses input as an int; unparsable or null input yields 0.
 */
namespace EvreTix.Common
{
    public static class DataConverter
    {
        public static int CLng(string input)
        {
            int value;
            int.TryParse(input, out value);
            return value;
        }
    }
}

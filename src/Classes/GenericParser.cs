using System.Linq;

namespace AutoSearch.Classes
{
    public static class GenericParser
    {
        /// <summary>
        /// Joins the digits of the text into one number, so "120 000 км" gives 120000. Text
        /// without digits gives null.
        /// </summary>
        public static int? GetNumberFromString(string text)
        {
            int number;
            return int.TryParse(new string((text ?? "").Where(char.IsDigit).ToArray()), out number) ? number : (int?)null;
        }
    }
}

namespace Brivilor.Droid
{
    public static class StringExtensions
    {
        /// <summary>
        /// Upper-cases the first letter, e.g. "lundi" gives "Lundi".
        /// </summary>
        public static string Capitalize(this string text)
        {
            return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1);
        }
    }
}

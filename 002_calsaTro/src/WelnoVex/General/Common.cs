using System;

namespace WelnoVex.General
{
    public static class Common
    {
        /// <summary>
        /// Returns the nth field (1 based) of a delimited string; past the last field it returns the last one
        /// </summary>
        public static string NthField(this string value, string delimiter, int n)
        {
            string[] fields = value.Split(new string[] { delimiter }, StringSplitOptions.None);
            return fields[Math.Min(n, fields.Length) - 1];
        }

        public static string ReverseString(string value)
        {
            char[] chars = value.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        public static bool ContainsString(string value, string search)
        {
            return value.Contains(search);
        }
    }
}

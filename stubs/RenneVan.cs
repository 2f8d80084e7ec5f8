// Stand-in for the RenneVan utility library, which no package registry serves: only the members
// that TextInflate calls, written from their callers.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace RenneVan
{
    public static class ValueParser
    {
        public static int StringToInt32(string text) { return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0; }
        public static long StringToInt64(string text) { return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : 0; }
        public static double StringToDouble(string text) { return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0; }
        public static float StringTofloat(string text) { return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0; }

        /// <summary>
        /// Lower-case hex digest of the text's UTF-8 bytes.
        /// </summary>
        public static string SHA256(string text)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }
    }

    public static class PathResolver
    {
        /// <summary>
        /// The folder <paramref name="name"/> under the user's application-data folder, created
        /// when missing.
        /// </summary>
        public static string GetAppData(string name)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}

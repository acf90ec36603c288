namespace Lanlaria.Medicine.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Returns three characters starting seven from the end, e.g. "dir/a123.wav" gives "123".
        /// Paths shorter than seven characters throw.
        /// </summary>
        public static string GetSoundNumber(this string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            var tail = path.Remove(0, path.Length - 7);
            return tail.Remove(3, tail.Length - 3);
        }
    }
}

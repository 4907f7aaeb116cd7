namespace EvraTro.DataSource.FacebookDS.Helpers
{
    public static class StringExtensions
    {
        /// <summary>
        /// An extension in one form, lower case with its leading dot: "JPG" and ".Jpg" give ".jpg".
        /// Null or empty stays as it is.
        /// </summary>
        public static string GetExt(this string extension) =>
            string.IsNullOrEmpty(extension) ? extension : "." + extension.TrimStart('.').ToLowerInvariant();
    }
}

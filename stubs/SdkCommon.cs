// Stand-in for the SDK's shared data-source library (EvraTro.DataSource.SdkCommon) and its
// utilities (EvraTro.Utils): the base of extracted objects, file-kind lookup by extension, and a
// regular-expression helper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;

namespace EvraTro.DataSource.SdkCommon.Domain
{
    /// <summary>An object read from a service: its id there, and the source it came from.</summary>
    public class TranslatedObject
    {
        public string Id { get; set; }
        public string SourceId { get; set; }
    }
}

namespace EvraTro.DataSource.SdkCommon.Helpers
{
    public static class ExtensionHelper
    {
        private static readonly Dictionary<string, FileTypes> Kinds = new Dictionary<string, FileTypes>(StringComparer.OrdinalIgnoreCase)
        {
            { "jpg", FileTypes.Image }, { "jpeg", FileTypes.Image }, { "png", FileTypes.Image }, { "gif", FileTypes.Image },
            { "bmp", FileTypes.Image }, { "webp", FileTypes.Image }, { "heic", FileTypes.Image },
            { "mp4", FileTypes.Video }, { "mov", FileTypes.Video }, { "avi", FileTypes.Video }, { "webm", FileTypes.Video },
            { "mkv", FileTypes.Video }, { "3gp", FileTypes.Video },
            { "mp3", FileTypes.Audio }, { "m4a", FileTypes.Audio }, { "aac", FileTypes.Audio }, { "wav", FileTypes.Audio },
            { "ogg", FileTypes.Audio }, { "opus", FileTypes.Audio }
        };

        /// <summary>The kind of file an extension names, with or without its dot; None without one.</summary>
        public static FileTypes GetFileTypes(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return FileTypes.None;
            }

            return Kinds.TryGetValue(extension.TrimStart('.'), out var kind) ? kind : FileTypes.Other;
        }

        public static CategoryType GetCategoryType(AddFileResult file)
        {
            switch (GetFileTypes(GetExtension(file)))
            {
                case FileTypes.Image: return CategoryType.Photos;
                case FileTypes.Video: return CategoryType.Videos;
                case FileTypes.Audio: return CategoryType.Audio;
                default: return CategoryType.Undefined;
            }
        }

        public static ElementContentType GetElementContentType(AddFileResult file)
        {
            switch (GetFileTypes(GetExtension(file)))
            {
                case FileTypes.Image: return ElementContentType.ImageFile;
                case FileTypes.Video: return ElementContentType.VideoFile;
                case FileTypes.Audio: return ElementContentType.AudioFile;
                default: return ElementContentType.EmbeddedFile;
            }
        }

        private static string GetExtension(AddFileResult file) =>
            string.IsNullOrEmpty(file?.Extention) ? Path.GetExtension(file?.FileName ?? file?.LocalPath) : file.Extention;
    }
}

namespace EvraTro.Utils
{
    public static class RegexUtil
    {
        /// <summary>The first group of the first match, or null when the pattern does not match.</summary>
        public static string ExtractFirstMacth(string input, string pattern)
        {
            var match = Regex.Match(input ?? string.Empty, pattern);
            return match.Success ? match.Groups[1].Value : null;
        }
    }
}

// Stand-in for the host's UC.Common library: logging, the platform, exceptions and helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UC.Common.Logging
{
    public static class Logger
    {
        public static void Exception(Exception ex, string context) => Console.Error.WriteLine($"[error] {context}: {ex.Message}");

        public static void Warning(string message, string category, string tag) => Console.Error.WriteLine($"[warning] {category}/{tag}: {message}");
    }

    public enum DataDirection
    {
        Read,
        Write
    }

    public static class DataLogger
    {
        public static void Log(string source, DataDirection direction, string message)
            => Console.Error.WriteLine($"[{source} {(direction == DataDirection.Write ? "out" : "in")}] {message}");
    }
}

namespace UC.Common.Platform
{
    /// <summary>
    /// No browser here: an opened URL is recorded and printed.
    /// </summary>
    public class Platform
    {
        public static Platform Current { get; } = new();

        public string LastOpenedUrl { get; private set; }

        public void OpenUrlInBrowser(string url)
        {
            LastOpenedUrl = url;
            Console.WriteLine("Opening " + url);
        }
    }
}

namespace UC.Common.Exceptions
{
    /// <summary>
    /// An error whose message the host shows to the user as it is.
    /// </summary>
    public class UserFriendlyException : Exception
    {
        public UserFriendlyException(string message) : base(message)
        {
        }
    }
}

namespace UC.Common.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static string ToBase64(this string value) => Convert.ToBase64String(Encoding.UTF8.GetBytes(value));

        public static string Left(this string value, int length) => value.Length <= length ? value : value[..length];
    }

    public static class EnumerableExtensions
    {
        public static IEnumerable<T> ToEnumerableWithNullCheck<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();
    }
}

namespace UC.Common.Utils
{
    public static class DictionaryUtils
    {
        public static Dictionary<string, string> CreateStringDictionaryAndAdd(string key, string value) => new() { { key, value } };
    }
}

// Stand-in for the host's UC.Common library: branding values, read from branding.json beside the
// program.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UC.Common.Branding
{
    public static class BrandingKeys
    {
        public const string ZoomApiUrl = "ZoomApiUrl";
        public const string ZoomEventSuffix = "ZoomEventSuffix";
        public const string ZoomClientId = "ZoomClientId";
        public const string ZoomClientSecret = "ZoomClientSecret";
        public const string ZoomTokenUrl = "ZoomTokenUrl";
        public const string ZoomRedirectUri = "ZoomRedirectUri";

        /// <summary>
        /// The preferences path of the saved Zoom token.
        /// </summary>
        public const string PrefZoomConfigPath = "Zoom";
    }

    public class Branding
    {
        private readonly Dictionary<string, string> _values;

        private Branding(string path)
            => _values = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));

        public static Branding Current { get; } = new(Path.Combine(AppContext.BaseDirectory, "branding.json"));

        /// <summary>
        /// Null where the branding has no such key.
        /// </summary>
        public string GetString(string key) => _values.GetValueOrDefault(key);
    }
}

// Stand-in for Xamarin.Essentials Preferences and SecureStorage: the values are kept in JSON files under the
// user's data folder (MITEDEX_DATA_DIR, else LocalApplicationData/MiteDex), so a second start sees them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Application preferences, kept in preferences.json.
    /// </summary>
    public static class Preferences
    {
        #region Fields
        /// <summary>
        /// Only string, bool, int and DateTime overloads exist here; Essentials Preferences also
        /// has long, double and float overloads, ContainsKey, Remove, Clear and shared-name
        /// variants.
        /// </summary>
        private static readonly ValueFile _File = new ValueFile("preferences.json");
        #endregion

        #region Methods
        public static string Get(string key, string defaultValue) => _File.TryGet(key, out var v) ? v : defaultValue;

        public static bool Get(string key, bool defaultValue) => _File.TryGet(key, out var v) && bool.TryParse(v, out var b) ? b : defaultValue;

        public static int Get(string key, int defaultValue) => _File.TryGet(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) => _File.TryGet(key, out var v) && long.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? DateTime.FromBinary(l) : defaultValue;

        public static void Set(string key, string value) => _File.Set(key, value);

        public static void Set(string key, bool value) => _File.Set(key, value.ToString());

        public static void Set(string key, int value) => _File.Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, DateTime value) => _File.Set(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
        #endregion
    }

    /// <summary>
    /// Secure storage, kept in securestorage.json (plain text on this host).
    /// </summary>
    public static class SecureStorage
    {
        #region Fields
        private static readonly ValueFile _File = new ValueFile("securestorage.json");
        #endregion

        #region Methods
        /// <summary>
        /// This stub lacks Remove and RemoveAll, which Essentials SecureStorage provides.
        /// </summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(_File.TryGet(key, out var v) ? v : null);

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            _File.Set(key, value);
            return Task.CompletedTask;
        }
        #endregion
    }

    /// <summary>
    /// A string-to-string map stored as a JSON file in the data folder; read on every access, written on every change.
    /// </summary>
    internal class ValueFile
    {
        #region Fields
        private static readonly object _Lock = new object();
        private readonly string _name;
        #endregion

        public ValueFile(string name) => _name = name;

        #region Properties
        /// <summary>
        /// MITEDEX_DATA_DIR when set, else LocalApplicationData/MiteDex.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("MITEDEX_DATA_DIR");
                return string.IsNullOrEmpty(dir)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MiteDex")
                    : dir;
            }
        }

        private string FilePath => Path.Combine(DataFolder, _name);
        #endregion

        #region Methods
        public bool TryGet(string key, out string value)
        {
            lock (_Lock)
                return Read().TryGetValue(key, out value);
        }

        public void Set(string key, string value)
        {
            lock (_Lock)
            {
                var values = Read();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Directory.CreateDirectory(DataFolder);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        private Dictionary<string, string> Read()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }
        #endregion
    }
}

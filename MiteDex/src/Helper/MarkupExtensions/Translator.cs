using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Newtonsoft.Json;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Singleton holding the texts of the current language, read from that language's embedded
    /// JSON file (key to text). Bindings read it through the indexer, as in [L_Submit].
    /// </summary>
    public class Translator : INotifyPropertyChanged
    {
        public static Translator Instance { get; } = new Translator();

        private Dictionary<string, string> _Texts = new Dictionary<string, string>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The text for key, or the key itself when the language has no such text.
        /// </summary>
        public string this[string key] => GetValue(key);

        public string GetValue(string key)
        {
            return _Texts.TryGetValue(key, out var text) ? text : key;
        }

        /// <summary>
        /// Loads the texts of lang ("en" or "es"), stores lang as the user's language and
        /// notifies with no property name, so every binding on the indexer reads again.
        /// </summary>
        public void Update(string lang)
        {
            using (var stream = typeof(Translator).Assembly.GetManifestResourceStream(AppHelper.LangURI + lang + ".json"))
            using (var reader = new StreamReader(stream))
            {
                _Texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            }
            UserAppPreference.Language = lang;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }
    }
}

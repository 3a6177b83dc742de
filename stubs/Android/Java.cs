// Stand-in for the Java classes the Android parts use (Java.Lang.Object, Exception, ICharSequence, String;
// Java.Util.Locale), as plain .NET objects.
using System.Globalization;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
    }

    public class Exception : System.Exception, IJavaObject
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public interface ICharSequence : IJavaObject
    {
    }

    /// <summary>
    /// A Java string, holding a .NET string.
    /// </summary>
    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value) => _value = value ?? string.Empty;

        public override string ToString() => _value;
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) => Language = (language ?? string.Empty).ToLowerInvariant();

        /// <summary>
        /// The process-wide default locale; starts as the current UI culture's language (English when the
        /// culture is the invariant one, as Android falls back to).
        /// </summary>
        public static Locale Default { get; set; } = new Locale(CultureInfo.CurrentUICulture.Equals(CultureInfo.InvariantCulture) ? "en" : CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

        public string Language { get; }

        public override string ToString() => Language;
    }
}

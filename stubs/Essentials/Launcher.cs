// Stand-in for Xamarin.Essentials Launcher, PhoneDialer, Map and Clipboard: each prints what it was asked to open
// and keeps the last request for tests to read.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>
        /// The last file request opened.
        /// </summary>
        public static OpenFileRequest LastRequest { get; private set; }

        public static Task OpenAsync(OpenFileRequest request)
        {
            LastRequest = request;
            Console.WriteLine($"[launcher] open file {request?.File?.FullPath}");
            return Task.CompletedTask;
        }
    }

    public class OpenFileRequest
    {
        public ReadOnlyFile File { get; set; }
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public static class PhoneDialer
    {
        /// <summary>
        /// The last number dialled.
        /// </summary>
        public static string LastNumber { get; private set; }

        public static void Open(string number)
        {
            // In this stub nothing is dialled and FeatureNotSupportedException is never thrown.
            // Essentials throws it when the device cannot place calls.
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            LastNumber = number;
            Console.WriteLine($"[dialer] {number}");
        }
    }

    public static class Map
    {
        /// <summary>
        /// The last place and options opened.
        /// </summary>
        public static Placemark LastPlacemark { get; private set; }

        public static MapLaunchOptions LastOptions { get; private set; }

        public static Task OpenAsync(Placemark placemark, MapLaunchOptions options)
        {
            LastPlacemark = placemark;
            LastOptions = options;
            Console.WriteLine($"[map] {options?.Name}: {placemark?.Thoroughfare}, {placemark?.Locality}, {placemark?.AdminArea}, {placemark?.CountryName}");
            return Task.CompletedTask;
        }
    }

    public class Placemark
    {
        public string CountryName { get; set; }

        public string AdminArea { get; set; }

        public string Thoroughfare { get; set; }

        public string Locality { get; set; }
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }

        public NavigationMode NavigationMode { get; set; }
    }

    public enum NavigationMode
    {
        None,
        Default
    }

    public static class Clipboard
    {
        /// <summary>
        /// The text last copied.
        /// </summary>
        public static string Text { get; private set; }

        public static Task SetTextAsync(string text)
        {
            Text = text;
            Console.WriteLine($"[clipboard] {text}");
            return Task.CompletedTask;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message)
        {
        }
    }
}

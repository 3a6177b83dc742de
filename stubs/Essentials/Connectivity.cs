// Stand-in for Xamarin.Essentials Connectivity: the host is online.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        /// <summary>
        /// Internet unless the host or a test sets otherwise.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        Internet
    }
}

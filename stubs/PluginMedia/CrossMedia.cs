// Stand-in for Plugin.Media (CrossMedia, IMedia, MediaFile and the option classes): the camera and the photo library
// hand back a real image file that the user names through AskForFile, which the host sets.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        #region Hooks
        /// <summary>
        /// Asks the user for the path of an image file; the argument says what is asked. Null or an empty answer
        /// means cancelled.
        /// </summary>
        public static Func<string, Task<string>> AskForFile { get; set; }
        #endregion

        #region Properties
        public static IMedia Current { get; } = new FileMedia();
        #endregion
    }

    /// <summary>
    /// Camera and library both answer with the file the user names.
    /// </summary>
    internal class FileMedia : IMedia
    {
        #region Properties
        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;
        #endregion

        #region Methods
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => AskAsync("camera: path of the photo taken");

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options) => AskAsync("photo library: path of the photo picked");

        private static async Task<MediaFile> AskAsync(string question)
        {
            var ask = CrossMedia.AskForFile;
            var path = ask == null ? null : await ask(question).ConfigureAwait(false);
            return string.IsNullOrWhiteSpace(path) ? null : new MediaFile(Path.GetFullPath(path.Trim()));
        }
        #endregion
    }
}

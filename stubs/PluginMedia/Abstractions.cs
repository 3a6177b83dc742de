// Stand-in for Plugin.Media.Abstractions: the media interface, the file handed back and the request options.
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options);
    }

    public class MediaFile
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        /// <summary>
        /// A new seekable stream over the file.
        /// </summary>
        public Stream GetStream() => new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.Read);
    }

    public class StoreCameraMediaOptions
    {
        public bool SaveMetaData { get; set; }
    }

    public class PickMediaOptions
    {
        public bool SaveMetaData { get; set; }
    }
}

/// <summary>
/// https://icomoon.io/
/// </summary>
namespace MiteDex.Helper
{
    /// <summary>
    /// Holds named one-character string constants, each written as a single escape, that give icon
    /// glyphs readable names for the rest of the app. Nothing here is computed; the class is only a
    /// lookup by name. Several names share one character, so they always render the same glyph.
    /// </summary>
    public class Icomoon
    {
        /// <summary>
        /// These are const fields, so assemblies that reference them copy the values at build time;
        /// after changing a value, those callers must be rebuilt to pick it up.
        /// </summary>
        public const string Add = "\ue91d";
        public const string BackTime = "\ue917";
        public const string Bank = "\ue921";
        public const string Bell = "\ue951";
        public const string Bin = "\ue9ac";
        public const string Calendar = "\ue90d";
        public const string Camera = "\ue90f";
        public const string Car = "\ue900";
        public const string Cars = "\ue913";
        public const string CheckBox = "\uea53";
        public const string CheckBox_Checked = "\uea52";
        public const string CircleAdd = "\ue925";
        public const string CircleCross = "\ue923";
        public const string CircleMinus = "\ue926";
        public const string CircleTick = "\ue928";
        public const string Clipboard = "\ue914";
        public const string Cogs = "\ue995";
        public const string CoinList = "\ue911";
        public const string Copy = "\ue92d";
        public const string CreditCard = "\ue93f";
        public const string Cross = "\ue920";
        public const string DocumentClaim = "\ue916";
        public const string DocumentEdit = "\ue915";
        public const string Dollar = "\ue902";
        public const string DollarCircle = "\ue92e";
        public const string DollarStack = "\ue912";
        public const string Drawer = "\ue95c";
        public const string DropDown = "\ue92b";
        public const string Envelop = "\ue945";
        public const string Exit = "\uea14";
        public const string FaceID = "\ue91e";
        public const string FileEmpty = "\ue924";
        /// <summary>
        /// Uppercase hex digits in the escape mean the same as lowercase ones, and this value
        /// differs from the one Pdf holds.
        /// </summary>
        public const string FilePdf = "\uEADF";
        public const string Files = "\ue905";
        /// <summary>
        /// Fingerprint, Passcode and TouchID hold the same character; changing one of them does not
        /// change the others.
        /// </summary>
        public const string Fingerprint = "\ue91f";
        public const string Home = "\ue901";
        public const string Home1 = "\ue909";
        public const string IDCard = "\ue907";
        public const string Images = "\ue90e";
        public const string Key = "\ue98d";
        public const string LeftLongArrow = "\ue927";
        public const string Lock = "\ue918";
        public const string Menu = "\uf0c9";
        public const string Minus = "\ue922";
        public const string Mobile = "\ue931";
        public const string NavDown = "\ue91a";
        public const string NavLeft = "\ue919";
        public const string NavRight = "\ue906";
        public const string NavUp = "\ue91b";
        public const string NewRelease = "\ue92a";
        public const string NoteBook = "\ue904";
        public const string Number = "\ue90b";
        public const string OldPhone = "\ue908";
        public const string OldPhone1 = "\ue903";
        /// <summary>
        /// Same character as Fingerprint and TouchID.
        /// </summary>
        public const string Passcode = "\ue91f";
        public const string Pdf = "\ue90a";
        public const string Phone1 = "\ue942";
        public const string RadioButton = "\uea56";
        public const string RadioButton_Checked = "\uea54";
        public const string Sphere = "\ue9c9";
        public const string Tick = "\ue929";
        /// <summary>
        /// Same character as Fingerprint and Passcode.
        /// </summary>
        public const string TouchID = "\ue91f";
        public const string User = "\ue92c";
        public const string User1 = "\ue971";
        public const string UserCirlce = "\ue90c";
        public const string Users = "\ue91c";
        public const string Users1 = "\ue972";
        public const string UserTie = "\ue976";
        public const string Wallet = "\ue910";
        public const string dots = "\ue92f";
    }
}

/*
 * Reads and writes entries of the running application's resource dictionary by key, and shifts or
 * recolours whole groups of them. ModifyResources stores the offset in a static field. It then
 * walks each group of resource keys chosen by name prefix, plus two single keys, and writes each
 * value back as its current value plus the offset through the Tools accessors.
 * ModifyThemeResources instead writes fixed colours into the dark and light theme dictionaries.
 * The private setters read _offset rather than taking a parameter, so they only make sense while
 * ModifyResources is running.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace MiteDex.Helper
{
    /// <summary>
    /// T is the type the indexer casts stored values to, so every key read through one instance
    /// should hold a value of that type.
    /// </summary>
    public class AppResource<T>
    {
        public T this[string key]
        {
            // A missing key yields default(T) instead of throwing, while a key holding a value of
            // an incompatible type makes the cast throw.
            get => Application.Current.Resources.TryGetValue(key, out object value) ? (T)value : default;
            set => Application.Current.Resources[key] = value;
        }

        /// <summary>
        /// Static, so one value is shared by every instance of the same closed type, such as all
        /// AppResource&lt;bool&gt; objects including AppResource; each ModifyResources call
        /// overwrites it.
        /// </summary>
        private static double _offset;

        /// <summary>
        /// Adds offset to every scalable size once. Each call adds again on top of the current values,
        /// so calling twice with 2 shifts everything by 4.
        /// </summary>
        public bool ModifyResources(double offset)
        {
            // Must be stored before any setter runs, because each helper below reads _offset
            // instead of taking it as an argument.
            _offset = offset;

            SetSpacingAndFont();

            // These two read and write one fixed key each rather than a prefix group.
            SetCornerRadius();
            SetImage_Size();

            // The prefixes do not overlap: "Thickness" does not match "Top_Thickness", and
            // "Horizontal_Thickness" does not match "Top_Horizontal_Thickness". So no key is
            // shifted twice within one call.
            SetThickness();
            SetLeftThickness();
            SetTopThickness();
            SetRightThickness();
            SetBottomThickness();

            SetHorizontalThickness();
            SetVerticalThickness();

            SetTopHorizontalThickness();
            SetBottomHorizontalThickness();

            return true;
        }

        /// <summary>
        /// Overwrites the same seventeen colour keys in both the dark and the light theme
        /// dictionaries with constant values, so each theme carries its own value for every key.
        /// </summary>
        public bool ModifyThemeResources()
        {
            try
            {
                Resources.ResourceDictionaries.Themes.Dark.Resource["G_Transparent_Gray"] = Color.FromHex("80000000");
                Resources.ResourceDictionaries.Themes.Dark.Resource["G_Transparent_Gray1"] = Color.FromHex("8C000000");
                
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Background"] = Color.FromHex("121212");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Label"] = Color.FromHex("FFFFFF");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Entry"] = Color.FromHex("121212");

                Resources.ResourceDictionaries.Themes.Dark.Resource["G_Theme_Color"] = Color.FromHex("4A8627");
                Resources.ResourceDictionaries.Themes.Dark.Resource["G_Theme_DarkColor"] = Color.FromHex("4A8627");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Theme_Icon"] = Color.FromHex("78C947");

                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Gray1"] = Color.FromHex("393939");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Gray2"] = Color.FromHex("595959");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Gray3"] = Color.FromHex("797979");

                Resources.ResourceDictionaries.Themes.Dark.Resource["M_MenuGray"] = Color.FromHex("595959");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_MenuIcon"] = Color.FromHex("78C947");

                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Gray"] = Color.FromHex("E0E0E0");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Green"] = Color.FromHex("78C947");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_Yellow"] = Color.FromHex("FFF7DE");
                Resources.ResourceDictionaries.Themes.Dark.Resource["M_HighlightRed"] = Color.FromHex("C20000");



                // Light block; keep its keys in step with the dark block above so neither theme
                // lacks a colour the other defines.
                Resources.ResourceDictionaries.Themes.Light.Resource["G_Transparent_Gray"] = Color.FromHex("8C808080");
                Resources.ResourceDictionaries.Themes.Light.Resource["G_Transparent_Gray1"] = Color.FromHex("C0808080");

                Resources.ResourceDictionaries.Themes.Light.Resource["M_Background"] = Color.FromHex("FFFFFF");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_Label"] = Color.FromHex("000000");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_Entry"] = Color.FromHex("FFFFFF");

                Resources.ResourceDictionaries.Themes.Light.Resource["G_Theme_Color"] = Color.FromHex("4A8627");
                Resources.ResourceDictionaries.Themes.Light.Resource["G_Theme_DarkColor"] = Color.FromHex("4A8627");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_Theme_Icon"] = Color.FromHex("4A8627");

                Resources.ResourceDictionaries.Themes.Light.Resource["M_Gray1"] = Color.FromHex("E0E0E0");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_Gray2"] = Color.FromHex("CACACA");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_Gray3"] = Color.FromHex("979797");

                Resources.ResourceDictionaries.Themes.Light.Resource["M_MenuGray"] = Color.FromHex("979797");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_MenuIcon"] = Color.FromHex("4A8627");

                Resources.ResourceDictionaries.Themes.Light.Resource["M_Gray"] = Color.FromHex("979797");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_Green"] = Color.FromHex("4A8627");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_Yellow"] = Color.FromHex("FFD95E");
                Resources.ResourceDictionaries.Themes.Light.Resource["M_HighlightRed"] = Color.FromHex("A20000");
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// Bottom is the base for left, right and bottom, and top becomes 0. For example, Bottom 6
        /// with offset 2 gives left 8, top 0, right 8, bottom 8.
        /// </summary>
        private void SetBottomHorizontalThickness()
        {
            // ToList snapshots the matching entries first, so writing rebuilt thicknesses back
            // cannot change the collection being enumerated.
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Bottom_Horizontal_Thickness")).ToList())
                ThicknessBuilder(item.Key, left: (Tools.AppThickness[item.Key].Bottom + _offset), top: 0, right: (Tools.AppThickness[item.Key].Bottom + _offset), bottom: (Tools.AppThickness[item.Key].Bottom + _offset));
        }

        /// <summary>
        /// Only the bottom side keeps a value; left, top and right are rebuilt as 0 because
        /// ThicknessBuilder defaults omitted sides to 0.
        /// </summary>
        private void SetBottomThickness()
        {
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Bottom_Thickness")).ToList())
                ThicknessBuilder(item.Key, bottom: (Tools.AppThickness[item.Key].Bottom + _offset));
        }

        private void SetCornerRadius()
        {
            // Convert.ToInt32 rounds half to even, so an offset of 1.5 adds 2, 2.5 also adds 2,
            // and 0.4 adds nothing.
            Tools.AppInt["CornerRadius"] = Tools.AppInt["CornerRadius"] + Convert.ToInt32(_offset);
        }

        /// <summary>
        /// Left is the base for both left and right, and top and bottom become 0.
        /// </summary>
        private void SetHorizontalThickness()
        {
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Horizontal_Thickness")).ToList())
                ThicknessBuilder(item.Key, left: (Tools.AppThickness[item.Key].Left + _offset), right: (Tools.AppThickness[item.Key].Left + _offset));
        }

        private void SetImage_Size()
        {
            // Unlike CornerRadius, the offset is added here without rounding.
            Tools.Appdouble["Image_Size"] = Tools.Appdouble["Image_Size"] + _offset;
        }

        private void SetLeftThickness()
        {
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Left_Thickness")).ToList())
                ThicknessBuilder(item.Key, left: (Tools.AppThickness[item.Key].Left + _offset));
        }

        private void SetRightThickness()
        {
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Right_Thickness")).ToList())
                ThicknessBuilder(item.Key, right: (Tools.AppThickness[item.Key].Right + _offset));
        }

        private void SetSpacingAndFont()
        {
            // Both prefixes share one loop. For example, a Font entry of 14 with offset 2 becomes
            // 16.
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Spacing") || c.Key.StartsWith("Font")).ToList())
                Tools.Appdouble[item.Key] = Tools.Appdouble[item.Key] + _offset;
        }

        /// <summary>
        /// Top alone is the base for all four sides, so a thickness of (4,8,4,8) with offset 1
        /// becomes 9 on every side.
        /// </summary>
        private void SetThickness()
        {
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Thickness")).ToList())
                ThicknessBuilder(item.Key, top: (Tools.AppThickness[item.Key].Top + _offset), bottom: (Tools.AppThickness[item.Key].Top + _offset), right: (Tools.AppThickness[item.Key].Top + _offset), left: (Tools.AppThickness[item.Key].Top + _offset));
        }

        /// <summary>
        /// Top is the base for left, top and right, and bottom becomes 0.
        /// </summary>
        private void SetTopHorizontalThickness()
        {
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Top_Horizontal_Thickness")).ToList())
                ThicknessBuilder(item.Key, left: (Tools.AppThickness[item.Key].Top + _offset), top: (Tools.AppThickness[item.Key].Top + _offset), right: (Tools.AppThickness[item.Key].Top + _offset));
        }

        private void SetTopThickness()
        {
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Top_Thickness")).ToList())
                ThicknessBuilder(item.Key, top: (Tools.AppThickness[item.Key].Top + _offset));
        }

        /// <summary>
        /// Top is the base for top and bottom, and left and right become 0.
        /// </summary>
        private void SetVerticalThickness()
        {
            foreach (var item in Application.Current.Resources.Where(c => c.Key.StartsWith("Vertical_Thickness")).ToList())
                ThicknessBuilder(item.Key, top: (Tools.AppThickness[item.Key].Top + _offset), bottom: (Tools.AppThickness[item.Key].Top + _offset));
        }

        /// <summary>
        /// A positive all gives every side that value and overrides the per-side arguments;
        /// otherwise each side takes its own argument, and omitted sides are 0. No caller here
        /// passes all, so every call takes the per-side branch.
        /// </summary>
        private static void ThicknessBuilder(string key, double all = 0, double left = 0, double top = 0, double right = 0, double bottom = 0)
        {
            if (all > 0)
                Tools.AppThickness[key] = new Thickness(all);
            else
                Tools.AppThickness[key] = new Thickness
                {
                    Left = left,
                    Top = top,
                    Right = right,
                    Bottom = bottom
                };
        }
    }

    /// <summary>
    /// Non-generic shorthand whose indexer casts values to bool.
    /// </summary>
    public class AppResource : AppResource<bool>
    { }
}

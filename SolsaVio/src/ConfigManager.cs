/*
 * Holds static C1 theme settings and applies the current theme to a whole control tree, and also
 * converts images to byte arrays. Theme resolves from ThemeController's theme name when a
 * controller is set, otherwise from DefaultThemeName, so SetWindowTheme uses whichever of the two
 * applies.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Themes;


namespace SolsaVio
{
    public static class ConfigManager
    {
        public static bool SetWindowTheme(Control control)
        {
            bool ret = false;
            string msg = string.Empty;
            if (control != null)
            {
                try
                {
                    // apply theme to every control in the form
                    C1ThemeController.ApplyThemeToControlTree(control, Theme);
                    ret = true;
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                    ret = false;
                }
            }
            // Returns true only when theming succeeded; a null control or any exception thrown by
            // the theme call yields false.
            return ret;
        }

        public static byte[] ImageToArray(Image image)
        {
            ImageConverter converter = new ImageConverter();
            return  (byte[])converter.ConvertTo(image, typeof(byte[]));
        }

        #region - C1 object theme implementation-

        // C1 theme declarations
        public static string DefaultThemeName { get; set; }
        public static C1ThemeController ThemeController { get; set; }
        public static C1Theme Theme
        {
            get
            {
                C1Theme th;
                if (ThemeController != null)
                    th = C1ThemeController.GetThemeByName(ThemeController.Theme);
                else
                    th = C1ThemeController.GetThemeByName(DefaultThemeName);
                return th;
            }
            set 
            {
                // Without a controller the assignment is dropped, so Theme keeps resolving from
                // DefaultThemeName.
                if (ThemeController != null)
                    ThemeController.Theme = value.Name;
            }
        }

        #endregion
    }
}

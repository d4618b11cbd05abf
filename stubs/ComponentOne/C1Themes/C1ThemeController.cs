// Stand-in for the ComponentOne C1ThemeController and C1Theme: themes are kept by name; applying one leaves the controls' own look.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Themes
{
    public class C1ThemeController : Component
    {
        public string Theme { get; set; }

        public static C1Theme GetThemeByName(string name)
        {
            return GetThemeByName(name, false);
        }

        public static C1Theme GetThemeByName(string name, bool throwIfNotFound)
        {
            if (string.IsNullOrEmpty(name))
            {
                if (throwIfNotFound)
                    throw new ArgumentException("No theme name given.", "name");
                return null;
            }
            return new C1Theme(name);
        }

        public static void ApplyThemeToControlTree(Control control, C1Theme theme)
        {
            ApplyThemeToControlTree(control, theme, null);
        }

        public static void ApplyThemeToControlTree(Control control, C1Theme theme, Func<Control, bool> applyToControl)
        {
            if (control == null)
                throw new ArgumentNullException("control");
        }
    }

    public class C1Theme
    {
        internal C1Theme(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}

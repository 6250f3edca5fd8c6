// Stand-ins for the readers of the hidden string and number pool. The pool itself is not in the tree,
// so nothing is decoded and no table is held: every index gives one neutral value of its type
// ("" for text, 0 for whole numbers and day counts, the default font size for the float getters,
// which feed Font sizes and scales that refuse 0).
using System.Drawing;

namespace PdfSigning
{
    internal static class StringResources
    {
        public static string DecodeString(int index) { return ""; }
    }

    internal static class StringLookup
    {
        public static string Get(int index) { return ""; }
        public static string GetString(int index) { return ""; }
        public static string c005715b94efb9e27ad938743e43c26e9(int index) { return ""; }
    }

    internal static class Numbers
    {
        public static int Get(int index) { return 0; }
        public static int GetInt(int index) { return 0; }
        public static int GetInt32(int index) { return 0; }
        public static int c2d222775238f685a6d28393c6de3b87e(int index) { return 0; }
        public static double GetDouble(int index) { return 0; }
        public static float GetFloat(int index) { return SystemFonts.DefaultFont.Size; }
        public static float GetSingle(int index) { return SystemFonts.DefaultFont.Size; }
        public static float c8b020907edd2de7a112553c74c93e8d1(int index) { return SystemFonts.DefaultFont.Size; }

        // A hidden number that a layout casts to ContentAlignment: 0 is no alignment (WinForms refuses it),
        // so the neutral value of that type is the controls' default, TopLeft.
        public static ContentAlignment GetAlignment(int index) { return ContentAlignment.TopLeft; }
    }
}

/*
 * Maps System.Drawing.Color values to and from uppercase color names for JSON, by supplying the
 * two conversion hooks of the MyJsonEnumConverter<Color> base. The static constructor turns a
 * fixed table of name and color pairs into two lookups, once per process. One maps an uppercase
 * name to a Color for reading. The other maps an ARGB integer to an uppercase name for writing.
 * EnumToString keys on the color's packed ARGB value rather than its name, and StringToEnum hands
 * back the table's own Color. Both lookups throw KeyNotFoundException on a miss, and the only
 * fallback is that ARGB 0 is written as black.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
namespace Brimeto.SCS900.Data.DataManagement
{
    /// <summary>
    /// Instances hold no state of their own: every instance shares the two static dictionaries,
    /// which are only read after the static constructor has filled them.
    /// </summary>
    public class ColorJsonConverter : MyJsonEnumConverter<Color>
    {
        #region private fields

        /// <summary>
        /// Reading map from uppercase caption to Color. Keys are compared with the default
        /// case-sensitive string comparer, so a lookup must already be in uppercase to succeed.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, Color> toColor;
        /// <summary>
        /// Writing map keyed by Color.ToArgb(), so colors are matched by their packed alpha, red,
        /// green and blue value, not by name. Table entries with the same ARGB share one key, and
        /// the later entry wins.
        /// </summary>
        private static System.Collections.Generic.Dictionary<int, string> fromColor;
        /// <summary>
        /// Source of both maps. As a static field initializer it is built before the static
        /// constructor body runs, which is why the constructor can read it. Captions must be unique
        /// even ignoring case, or the constructor's Add throws. Adding a pair here is all it takes
        /// to make a new name both readable and writable.
        /// </summary>
        private static readonly NamedColor[] colorPairs = new NamedColor[] 
            { 
                new NamedColor() { Caption = @"AliceBlue", DisplayColor = Color.AliceBlue },
                new NamedColor() { Caption = @"AntiqueWhite", DisplayColor = Color.AntiqueWhite },
                new NamedColor() { Caption = @"Aqua", DisplayColor = Color.Aqua },
                new NamedColor() { Caption = @"Aquamarine", DisplayColor = Color.Aquamarine },
                new NamedColor() { Caption = @"Azure", DisplayColor = Color.Azure },
                new NamedColor() { Caption = @"Beige", DisplayColor = Color.Beige },
                new NamedColor() { Caption = @"Bisque", DisplayColor = Color.Bisque },
                new NamedColor() { Caption = @"Black", DisplayColor = Color.Black },
                new NamedColor() { Caption = @"BlanchedAlmond", DisplayColor = Color.BlanchedAlmond },
                new NamedColor() { Caption = @"Blue", DisplayColor = Color.Blue },
                new NamedColor() { Caption = @"BlueViolet", DisplayColor = Color.BlueViolet },
                new NamedColor() { Caption = @"Brown", DisplayColor = Color.Brown },
                new NamedColor() { Caption = @"BurlyWood", DisplayColor = Color.BurlyWood },
                new NamedColor() { Caption = @"CadetBlue", DisplayColor = Color.CadetBlue },
                new NamedColor() { Caption = @"Chartreuse", DisplayColor = Color.Chartreuse },
                new NamedColor() { Caption = @"Chocolate", DisplayColor = Color.Chocolate },
                new NamedColor() { Caption = @"Coral", DisplayColor = Color.Coral },
                new NamedColor() { Caption = @"CornflowerBlue", DisplayColor = Color.CornflowerBlue },
                new NamedColor() { Caption = @"Cornsilk", DisplayColor = Color.Cornsilk },
                new NamedColor() { Caption = @"Crimson", DisplayColor = Color.Crimson },
                new NamedColor() { Caption = @"Cyan", DisplayColor = Color.Cyan },
                new NamedColor() { Caption = @"DarkBlue", DisplayColor = Color.DarkBlue },
                new NamedColor() { Caption = @"DarkCyan", DisplayColor = Color.DarkCyan },
                new NamedColor() { Caption = @"DarkGoldenrod", DisplayColor = Color.DarkGoldenrod },
                new NamedColor() { Caption = @"DarkGray", DisplayColor = Color.DarkGray },
                new NamedColor() { Caption = @"DarkGreen", DisplayColor = Color.DarkGreen },
                new NamedColor() { Caption = @"DarkKhaki", DisplayColor = Color.DarkKhaki },
                new NamedColor() { Caption = @"DarkMagenta", DisplayColor = Color.DarkMagenta },
                new NamedColor() { Caption = @"DarkOliveGreen", DisplayColor = Color.DarkOliveGreen },
                new NamedColor() { Caption = @"DarkOrange", DisplayColor = Color.DarkOrange },
                new NamedColor() { Caption = @"DarkOrchid", DisplayColor = Color.DarkOrchid },
                new NamedColor() { Caption = @"DarkRed", DisplayColor = Color.DarkRed },
                new NamedColor() { Caption = @"DarkSalmon", DisplayColor = Color.DarkSalmon },
                new NamedColor() { Caption = @"DarkSeaGreen", DisplayColor = Color.DarkSeaGreen },
                new NamedColor() { Caption = @"DarkSlateBlue", DisplayColor = Color.DarkSlateBlue },
                new NamedColor() { Caption = @"DarkSlateGray", DisplayColor = Color.DarkSlateGray },
                new NamedColor() { Caption = @"DarkTurquoise", DisplayColor = Color.DarkTurquoise },
                new NamedColor() { Caption = @"DarkViolet", DisplayColor = Color.DarkViolet },
                new NamedColor() { Caption = @"DeepPink", DisplayColor = Color.DeepPink },
                new NamedColor() { Caption = @"DeepSkyBlue", DisplayColor = Color.DeepSkyBlue },
                new NamedColor() { Caption = @"DimGray", DisplayColor = Color.DimGray },
                new NamedColor() { Caption = @"DodgerBlue", DisplayColor = Color.DodgerBlue },
                new NamedColor() { Caption = @"Firebrick", DisplayColor = Color.Firebrick },
                new NamedColor() { Caption = @"FloralWhite", DisplayColor = Color.FloralWhite },
                new NamedColor() { Caption = @"ForestGreen", DisplayColor = Color.ForestGreen },
                new NamedColor() { Caption = @"Fuchsia", DisplayColor = Color.Fuchsia },
                new NamedColor() { Caption = @"Gainsboro", DisplayColor = Color.Gainsboro },
                new NamedColor() { Caption = @"GhostWhite", DisplayColor = Color.GhostWhite },
                new NamedColor() { Caption = @"Gold", DisplayColor = Color.Gold },
                new NamedColor() { Caption = @"Goldenrod", DisplayColor = Color.Goldenrod },
                new NamedColor() { Caption = @"Gray", DisplayColor = Color.Gray },
                new NamedColor() { Caption = @"Green", DisplayColor = Color.Green },
                new NamedColor() { Caption = @"GreenYellow", DisplayColor = Color.GreenYellow },
                new NamedColor() { Caption = @"Honeydew", DisplayColor = Color.Honeydew },
                new NamedColor() { Caption = @"HotPink", DisplayColor = Color.HotPink },
                new NamedColor() { Caption = @"IndianRed", DisplayColor = Color.IndianRed },
                new NamedColor() { Caption = @"Indigo", DisplayColor = Color.Indigo },
                new NamedColor() { Caption = @"Ivory", DisplayColor = Color.Ivory },
                new NamedColor() { Caption = @"Khaki", DisplayColor = Color.Khaki },
                new NamedColor() { Caption = @"Lavender", DisplayColor = Color.Lavender },
                new NamedColor() { Caption = @"LavenderBlush", DisplayColor = Color.LavenderBlush },
                new NamedColor() { Caption = @"LawnGreen", DisplayColor = Color.LawnGreen },
                new NamedColor() { Caption = @"LemonChiffon", DisplayColor = Color.LemonChiffon },
                new NamedColor() { Caption = @"LightBlue", DisplayColor = Color.LightBlue },
                new NamedColor() { Caption = @"LightCoral", DisplayColor = Color.LightCoral },
                new NamedColor() { Caption = @"LightCyan", DisplayColor = Color.LightCyan },
                new NamedColor() { Caption = @"LightGoldenrodYellow", DisplayColor = Color.LightGoldenrodYellow },
                new NamedColor() { Caption = @"LightGray", DisplayColor = Color.LightGray },
                new NamedColor() { Caption = @"LightGreen", DisplayColor = Color.LightGreen },
                new NamedColor() { Caption = @"LightPink", DisplayColor = Color.LightPink },
                new NamedColor() { Caption = @"LightSalmon", DisplayColor = Color.LightSalmon },
                new NamedColor() { Caption = @"LightSeaGreen", DisplayColor = Color.LightSeaGreen },
                new NamedColor() { Caption = @"LightSkyBlue", DisplayColor = Color.LightSkyBlue },
                new NamedColor() { Caption = @"LightSlateGray", DisplayColor = Color.LightSlateGray },
                new NamedColor() { Caption = @"LightSteelBlue", DisplayColor = Color.LightSteelBlue },
                new NamedColor() { Caption = @"LightYellow", DisplayColor = Color.LightYellow },
                new NamedColor() { Caption = @"Lime", DisplayColor = Color.Lime },
                new NamedColor() { Caption = @"LimeGreen", DisplayColor = Color.LimeGreen },
                new NamedColor() { Caption = @"Linen", DisplayColor = Color.Linen },
                new NamedColor() { Caption = @"Magenta", DisplayColor = Color.Magenta },
                new NamedColor() { Caption = @"Maroon", DisplayColor = Color.Maroon },
                new NamedColor() { Caption = @"MediumAquamarine", DisplayColor = Color.MediumAquamarine },
                new NamedColor() { Caption = @"MediumBlue", DisplayColor = Color.MediumBlue },
                new NamedColor() { Caption = @"MediumOrchid", DisplayColor = Color.MediumOrchid },
                new NamedColor() { Caption = @"MediumPurple", DisplayColor = Color.MediumPurple },
                new NamedColor() { Caption = @"MediumSeaGreen", DisplayColor = Color.MediumSeaGreen },
                new NamedColor() { Caption = @"MediumSlateBlue", DisplayColor = Color.MediumSlateBlue },
                new NamedColor() { Caption = @"MediumSpringGreen", DisplayColor = Color.MediumSpringGreen },
                new NamedColor() { Caption = @"MediumTurquoise", DisplayColor = Color.MediumTurquoise },
                new NamedColor() { Caption = @"MediumVioletRed", DisplayColor = Color.MediumVioletRed },
                new NamedColor() { Caption = @"MidnightBlue", DisplayColor = Color.MidnightBlue },
                new NamedColor() { Caption = @"MintCream", DisplayColor = Color.MintCream },
                new NamedColor() { Caption = @"MistyRose", DisplayColor = Color.MistyRose },
                new NamedColor() { Caption = @"Moccasin", DisplayColor = Color.Moccasin },
                new NamedColor() { Caption = @"NavajoWhite", DisplayColor = Color.NavajoWhite },
                new NamedColor() { Caption = @"Navy", DisplayColor = Color.Navy },
                new NamedColor() { Caption = @"OldLace", DisplayColor = Color.OldLace },
                new NamedColor() { Caption = @"Olive", DisplayColor = Color.Olive },
                new NamedColor() { Caption = @"OliveDrab", DisplayColor = Color.OliveDrab },
                new NamedColor() { Caption = @"Orange", DisplayColor = Color.Orange },
                new NamedColor() { Caption = @"OrangeRed", DisplayColor = Color.OrangeRed },
                new NamedColor() { Caption = @"Orchid", DisplayColor = Color.Orchid },
                new NamedColor() { Caption = @"PaleGoldenrod", DisplayColor = Color.PaleGoldenrod },
                new NamedColor() { Caption = @"PaleGreen", DisplayColor = Color.PaleGreen },
                new NamedColor() { Caption = @"PaleTurquoise", DisplayColor = Color.PaleTurquoise },
                new NamedColor() { Caption = @"PaleVioletRed", DisplayColor = Color.PaleVioletRed },
                new NamedColor() { Caption = @"PapayaWhip", DisplayColor = Color.PapayaWhip },
                new NamedColor() { Caption = @"PeachPuff", DisplayColor = Color.PeachPuff },
                new NamedColor() { Caption = @"Peru", DisplayColor = Color.Peru },
                new NamedColor() { Caption = @"Pink", DisplayColor = Color.Pink },
                new NamedColor() { Caption = @"Plum", DisplayColor = Color.Plum },
                new NamedColor() { Caption = @"PowderBlue", DisplayColor = Color.PowderBlue },
                new NamedColor() { Caption = @"Purple", DisplayColor = Color.Purple },
                new NamedColor() { Caption = @"Red", DisplayColor = Color.Red },
                new NamedColor() { Caption = @"RosyBrown", DisplayColor = Color.RosyBrown },
                new NamedColor() { Caption = @"RoyalBlue", DisplayColor = Color.RoyalBlue },
                new NamedColor() { Caption = @"SaddleBrown", DisplayColor = Color.SaddleBrown },
                new NamedColor() { Caption = @"Salmon", DisplayColor = Color.Salmon },
                new NamedColor() { Caption = @"SandyBrown", DisplayColor = Color.SandyBrown },
                new NamedColor() { Caption = @"SeaGreen", DisplayColor = Color.SeaGreen },
                new NamedColor() { Caption = @"SeaShell", DisplayColor = Color.SeaShell },
                new NamedColor() { Caption = @"Sienna", DisplayColor = Color.Sienna },
                new NamedColor() { Caption = @"Silver", DisplayColor = Color.Silver },
                new NamedColor() { Caption = @"SkyBlue", DisplayColor = Color.SkyBlue },
                new NamedColor() { Caption = @"SlateBlue", DisplayColor = Color.SlateBlue },
                new NamedColor() { Caption = @"SlateGray", DisplayColor = Color.SlateGray },
                new NamedColor() { Caption = @"Snow", DisplayColor = Color.Snow },
                new NamedColor() { Caption = @"SpringGreen", DisplayColor = Color.SpringGreen },
                new NamedColor() { Caption = @"SteelBlue", DisplayColor = Color.SteelBlue },
                new NamedColor() { Caption = @"Tan", DisplayColor = Color.Tan },
                new NamedColor() { Caption = @"Teal", DisplayColor = Color.Teal },
                new NamedColor() { Caption = @"Thistle", DisplayColor = Color.Thistle },
                new NamedColor() { Caption = @"Tomato", DisplayColor = Color.Tomato },
                new NamedColor() { Caption = @"Turquoise", DisplayColor = Color.Turquoise },
                new NamedColor() { Caption = @"Violet", DisplayColor = Color.Violet },
                new NamedColor() { Caption = @"Wheat", DisplayColor = Color.Wheat },
                new NamedColor() { Caption = @"White", DisplayColor = Color.White },
                new NamedColor() { Caption = @"WhiteSmoke", DisplayColor = Color.WhiteSmoke },
                new NamedColor() { Caption = @"Yellow", DisplayColor = Color.Yellow },
                new NamedColor() { Caption = @"YellowGreen" , DisplayColor = Color.YellowGreen }
            };
        #endregion
        /// <summary>
        /// Runs once, before the first use of the class. An exception here, such as one from a
        /// duplicate caption, leaves the type unusable, and every later use fails with
        /// TypeInitializationException.
        /// </summary>
        static ColorJsonConverter()
        {
            // Both maps are sized to the table so that filling them does not rehash. fromColor can
            // end up with fewer entries than this, because shared ARGB values collapse into one
            // key.
            toColor = new Dictionary<string, Color>(colorPairs.Length);
            fromColor = new Dictionary<int, string>(colorPairs.Length);

            // Table order matters only for fromColor, where the last entry with a given ARGB
            // decides the name that gets written.
            foreach (NamedColor pair in colorPairs)
            {
                // Names are stored in uppercase, so written JSON carries, for example,
                // "ALICEBLUE", and reads must use that same form.
                string str = pair.Caption.ToUpper();
                // Add is used rather than the indexer, so a repeated caption fails at startup
                // instead of silently replacing an earlier color.
                toColor.Add( str, pair.DisplayColor );
                // Indexer assignment tolerates repeated ARGB values. Aqua and Cyan are both
                // 0xFF00FFFF, and Fuchsia and Magenta are both 0xFFFF00FF. Because Cyan and
                // Magenta come later in the table, writing Color.Aqua yields "CYAN" and writing
                // Color.Fuchsia yields "MAGENTA", and those colors read back as Cyan and Magenta.
                fromColor[pair.DisplayColor.ToArgb()] = str;
            }
        }
        /// <summary>
        /// Looks up by ARGB alone, so Color.Red and Color.FromArgb(255, 0, 0) both give "RED". A
        /// color whose ARGB is not in the table, such as Color.Transparent or a half-transparent
        /// red, makes the indexer throw KeyNotFoundException.
        /// </summary>
        protected override string EnumToString(Color color)
        {
            // ARGB 0 is what Color.Empty, the struct's default value, reports, and so does fully
            // transparent black. Either is written as "BLACK", so it reads back as opaque
            // Color.Black rather than as the original value.
            return color.ToArgb() != 0 ? fromColor[color.ToArgb()] : fromColor[Color.Black.ToArgb()];
        }

        /// <summary>
        /// Returns the table's named Color, so after a round trip a FromArgb color comes back as
        /// the known color with the same ARGB. Color equality compares more than ARGB, so the two
        /// need not compare equal with ==; compare their ToArgb() values instead.
        /// </summary>
        protected override Color StringToEnum(string value)
        {
            // Requires an exact, case-sensitive match on the uppercase key: "RED" works, while
            // "Red" or " RED" throws KeyNotFoundException unless the caller has already normalized
            // it. A null value throws ArgumentNullException.
            return toColor[value];
        }
    }
}

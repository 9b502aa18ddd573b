/*
 * Pairs a caption string with a System.Drawing.Color value.
 */
using System.Drawing;

internal struct NamedColor
{
    public string Caption;

    public Color DisplayColor;
}

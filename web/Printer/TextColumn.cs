/*
 * Describes one cell of a printed line, with its text, share of the line width, alignment and
 * point size, which DrawTextColumns turns into a rectangle and a font.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace Printer
{
    public class TextColumn
    {
        public string Text { get; set; }
        public float RelativeWidth { get; set; }
        public StringAlignment Alignment { get; set; }
        public float FontSize { get; set; }
        public TextColumn(string text, float relativeWidth = 1, StringAlignment alignment = StringAlignment.Near, float fontSize = 10)
        {
            Text = text;
            RelativeWidth = relativeWidth;
            Alignment = alignment;
            FontSize = fontSize;
        }
    }
}

/*
 * Draws Text in TextColor over a background from ThemeHelper.ResolveBackColor. It is either one
 * vertically centered line cut with an ellipsis, or wrapped text starting at the top. Changes to
 * Text or TextColor repaint the label, and WordWrap and CenterText are read at paint time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class TransparentLabel : Control
    {
        private bool wordWrap;
        private bool centerText;
        /// <summary>
        /// Starts as TextPrimary. Drawing uses this field, not ForeColor.
        /// </summary>
        private Color textColor = ThemeHelper.TextPrimary;

        public TransparentLabel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
            TabStop = false;
        }

        public bool WordWrap
        {
            get
            {
                return wordWrap;
            }
            set
            {
                wordWrap = value;
            }
        }

        public bool CenterText
        {
            get
            {
                return centerText;
            }
            set
            {
                centerText = value;
            }
        }

        public Color TextColor
        {
            get
            {
                return textColor;
            }
            set
            {
                textColor = value;
                Invalidate();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            using (SolidBrush backBrush = new SolidBrush(ThemeHelper.ResolveBackColor(this)))
            {
                e.Graphics.FillRectangle(backBrush, ClientRectangle);
            }
            // CenterText picks horizontal centering, otherwise the text is left-aligned. NoPrefix
            // draws an ampersand as a literal character.
            TextFormatFlags flags = (CenterText ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left) | TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.NoPrefix;
            // Wrapping uses WordBreak without VerticalCenter, so lines start at the top. Without
            // wrapping, the text is a single vertically centered line that ends in an ellipsis
            // when it is too long.
            flags |= WordWrap ? TextFormatFlags.WordBreak : (TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, textColor, flags);
        }
    }
}

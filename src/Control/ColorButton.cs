/*
 * Paints a Button as a filled rounded rectangle in a fixed base color with centered text, in place
 * of the flat system look. Mouse overrides track hovered and pressed and repaint. OnPaint picks
 * the fill from those flags, from Enabled and from whether the base color matches the theme's
 * NeonBright, then adds a focus outline and the text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class ColorButton : Button
    {
        /// <summary>
        /// Both colors are fixed at construction. Painting uses these fields, not BackColor or
        /// ForeColor.
        /// </summary>
        private readonly Color baseColor;
        private readonly Color textColor;
        private bool hovered;
        private bool pressed;

        internal ColorButton(string text, Color baseColor, Color textColor)
        {
            Text = text;
            this.baseColor = baseColor;
            this.textColor = textColor;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            BackColor = Color.Transparent;
            ForeColor = textColor;
            UseVisualStyleBackColor = false;
            Cursor = Cursors.Hand;
            Font = ThemeHelper.CreateFont(11f, FontStyle.Bold);
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hovered = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hovered = false;
            pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any mouse button shows the pressed fill.
            pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            using (SolidBrush backBrush = new SolidBrush(ThemeHelper.ResolveBackColor(this)))
            {
                e.Graphics.FillRectangle(backBrush, ClientRectangle);
            }
            Color foreColor = textColor;
            Color fillColor;
            // A disabled button always gets a fixed fill and TextMuted text. Otherwise pressed
            // takes priority over hovered.
            if (!Enabled)
            {
                fillColor = Color.FromArgb(50, 50, 54);
                foreColor = ThemeHelper.TextMuted;
            }
            else if (pressed)
            {
                // When the base color equals NeonBright, the theme's AccentColor is used for
                // pressed and NeonHover for hover. Any other base color is darkened by 15 percent
                // when pressed and lightened by 8 percent when hovered, through ControlPaint.
                fillColor = IsAccentColor() ? ThemeHelper.AccentColor : ControlPaint.Dark(baseColor, 0.15f);
            }
            else
            {
                fillColor = hovered ? (IsAccentColor() ? ThemeHelper.NeonHover : ControlPaint.Light(baseColor, 0.08f)) : baseColor;
            }
            // Using Width - 1 and Height - 1 keeps the right and bottom edges of the path inside
            // the client area.
            using (GraphicsPath path = ThemeHelper.RoundedRectanglePath(new Rectangle(0, 0, Width - 1, Height - 1), ThemeHelper.CornerRadius))
            {
                using (SolidBrush fillBrush = new SolidBrush(fillColor))
                {
                    e.Graphics.FillPath(fillBrush, path);
                }
            }
            if (Focused && Enabled)
            {
                using (Pen focusPen = new Pen(ThemeHelper.AccentDim, 1f))
                {
                    // The focus outline is inset 2 pixels on each side with radius 6. For a 100 by
                    // 40 button it spans (2,2) to (97,37).
                    using (GraphicsPath focusPath = ThemeHelper.RoundedRectanglePath(new Rectangle(2, 2, Width - 5, Height - 5), 6))
                    {
                        e.Graphics.DrawPath(focusPen, focusPath);
                    }
                }
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(8, 0, Width - 16, Height), foreColor, TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
        }

        /// <summary>
        /// Compares only red, green and blue with NeonBright, so differences in alpha are ignored.
        /// </summary>
        private bool IsAccentColor()
        {
            if (baseColor.R == ThemeHelper.NeonBright.R && baseColor.G == ThemeHelper.NeonBright.G)
            {
                return baseColor.B == ThemeHelper.NeonBright.B;
            }
            return false;
        }
    }
}

/*
 * Draws its Text centered in DeepBlack on a NeonBright pill that fills the control, and repaints
 * whenever the text changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class RoundedBadge : Control
    {
        public RoundedBadge()
        {
            // A transparent BackColor, allowed by SupportsTransparentBackColor, lets the default
            // background painting show the parent behind the pill's corners. OnPaint fills only
            // the path.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
            TabStop = false;
            Size = new Size(128, 28);
            Font = ThemeHelper.CreateFont(9.5f, FontStyle.Bold);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes whatever Font the control holds at this point, which is the one created
                // in the constructor unless something replaced it.
                Font.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            // The radius is half the height, so the default 28-pixel height gives fully round ends
            // with a 14-pixel radius.
            using (GraphicsPath path = ThemeHelper.RoundedRectanglePath(new Rectangle(0, 0, Width - 1, Height - 1), Height / 2))
            {
                using (SolidBrush fillBrush = new SolidBrush(ThemeHelper.NeonBright))
                {
                    e.Graphics.FillPath(fillBrush, path);
                }
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ThemeHelper.DeepBlack, TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }
    }
}

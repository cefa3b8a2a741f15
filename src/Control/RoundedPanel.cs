/*
 * A Panel painted as a rounded rectangle with a fill, border and radius fixed at construction.
 * OnPaintBackground does nothing. OnPaint clears to the parent's back color so the corners outside
 * the path blend in, then fills and outlines the path.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class RoundedPanel : Panel
    {
        private readonly Color fillColor;
        private readonly Color borderColor;
        private readonly int radius;

        internal Color FillColor
        {
            get
            {
                return fillColor;
            }
        }

        internal RoundedPanel(Color fillColor, Color borderColor, int radius)
        {
            this.fillColor = fillColor;
            this.borderColor = borderColor;
            this.radius = radius;
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // BackColor matches the fill, so child controls that take the panel's back color blend
            // with the rounded area.
            BackColor = fillColor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            // Without a parent, the corners are cleared to WindowBack.
            e.Graphics.Clear(Parent != null ? ThemeHelper.ResolveBackColor(Parent) : ThemeHelper.WindowBack);
            using (GraphicsPath path = ThemeHelper.RoundedRectanglePath(new Rectangle(0, 0, Width - 1, Height - 1), radius))
            {
                using (SolidBrush fillBrush = new SolidBrush(fillColor))
                {
                    using (Pen borderPen = new Pen(borderColor))
                    {
                        e.Graphics.FillPath(fillBrush, path);
                        e.Graphics.DrawPath(borderPen, path);
                    }
                }
            }
        }

        /// <summary>
        /// Left empty because OnPaint paints the whole client area itself, corners included.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}

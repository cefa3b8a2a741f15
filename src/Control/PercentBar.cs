/*
 * Draws a thin, pill-shaped progress bar whose filled length is Value out of MaxValue. Setting
 * Value clamps it and repaints only when it changes. OnPaint draws the track first and then the
 * fill on top.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class PercentBar : Control
    {
        /// <summary>
        /// 10000 means full, so a Value of 2500 fills a quarter of the track.
        /// </summary>
        public const int MaxValue = 10000;
        private int value;

        public PercentBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Height = 6;
            TabStop = false;
        }

        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                // Out-of-range input is clamped: -5 becomes 0 and 12000 becomes 10000.
                int clamped = Math.Max(0, Math.Min(MaxValue, value));
                if (this.value != clamped)
                {
                    this.value = clamped;
                    Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            using (SolidBrush backBrush = new SolidBrush(ThemeHelper.ResolveBackColor(this)))
            {
                e.Graphics.FillRectangle(backBrush, ClientRectangle);
            }
            // A radius of Height / 2 rounds the ends into half circles. The default height of 6
            // gives a radius of 3.
            using (GraphicsPath trackPath = ThemeHelper.RoundedRectanglePath(new Rectangle(0, 0, Width - 1, Height - 1), Height / 2))
            {
                using (SolidBrush trackBrush = new SolidBrush(ThemeHelper.ControlBack))
                {
                    e.Graphics.FillPath(trackBrush, trackPath);
                }
            }
            if (value > 0)
            {
                // Any nonzero value draws at least Height pixels, so the rounded cap stays
                // visible. With Width 201 and Height 6, Value 1 computes to 0 and is raised to 6,
                // while 5000 gives 100.
                int fillWidth = Math.Max(Height, (int)((Width - 1) * ((double)value / MaxValue)));
                using (GraphicsPath fillPath = ThemeHelper.RoundedRectanglePath(new Rectangle(0, 0, fillWidth, Height - 1), Height / 2))
                {
                    using (SolidBrush fillBrush = new SolidBrush(ThemeHelper.NeonBright))
                    {
                        e.Graphics.FillPath(fillBrush, fillPath);
                    }
                }
            }
        }
    }
}

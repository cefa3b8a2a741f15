using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class ImageThumbnail : Control
    {
        private Image picture;

        public ImageThumbnail()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Cursor = Cursors.Hand;
            TabStop = false;
        }

        public Image Picture
        {
            get { return picture; }
            set
            {
                picture = value;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            try
            {
                Process.Start(new ProcessStartInfo(StringTable.GetString227()) { UseShellExecute = true });
            }
            catch
            {
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            using (SolidBrush backgroundBrush = new SolidBrush(ThemeHelper.ResolveBackColor(this)))
                e.Graphics.FillRectangle(backgroundBrush, ClientRectangle);
            if (picture == null || Width < 2 || Height < 2) return;
            float scale = Math.Min((float)Width / picture.Width, (float)Height / picture.Height);
            int drawWidth = Math.Max(1, (int)Math.Round(picture.Width * scale));
            int drawHeight = Math.Max(1, (int)Math.Round(picture.Height * scale));
            int top = (Height - drawHeight) / 2;
            e.Graphics.DrawImage(picture, new Rectangle(0, top, drawWidth, drawHeight));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && picture != null)
            {
                picture.Dispose();
                picture = null;
            }

            base.Dispose(disposing);
        }
    }

    internal sealed class CheckIndicator : Control
    {
        public CheckIndicator()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
            TabStop = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            using (SolidBrush backgroundBrush = new SolidBrush(ThemeHelper.ResolveBackColor(this)))
                e.Graphics.FillRectangle(backgroundBrush, ClientRectangle);
            int diameter = Math.Min(Width, Height) - 2;
            Rectangle circle = new Rectangle((Width - diameter) / 2, (Height - diameter) / 2, diameter, diameter);
            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                path.AddEllipse(circle);
                using (SolidBrush brush = new SolidBrush(ThemeHelper.NeonBright))
                    e.Graphics.FillPath(brush, path);
            }

            using (Pen pen = new Pen(ThemeHelper.DeepBlack, Math.Max(3.0f, diameter / 14.0f)))
            {
                pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
                pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
                PointF[] check = new PointF[]
                {
                    new PointF(circle.X + diameter * 0.26f, circle.Y + diameter * 0.52f),
                    new PointF(circle.X + diameter * 0.44f, circle.Y + diameter * 0.70f),
                    new PointF(circle.X + diameter * 0.76f, circle.Y + diameter * 0.34f)
                };
                e.Graphics.DrawLines(pen, check);
            }
        }
    }
}

/*
 * Draws a themed check box: an 18-pixel rounded box at the left edge, a check mark when it is
 * checked, and the Text to its right. Mouse overrides keep the hovered and pressed flags and
 * repaint. Clicks and the Space or Return keys flip Checked when the control is enabled, and focus
 * or enabled changes only repaint. OnPaint reads those flags together with isChecked, Enabled and
 * Focused to choose the fill and border colors. The Checked setter is the one place that raises
 * CheckedChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class CheckBoxControl : Control
    {
        /// <summary>
        /// hovered and pressed only affect painting. A left-button press sets pressed, and mouse up
        /// or leave clears it.
        /// </summary>
        private bool hovered;
        private bool pressed;

        public event EventHandler CheckedChanged;

        /// <summary>
        /// Starts checked, so a new control shows a check mark before anything sets Checked.
        /// </summary>
        private bool isChecked = true;

        public CheckBoxControl()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Cursor = Cursors.Hand;
            Font = ThemeHelper.CreateFont(9.5f, FontStyle.Regular);
            Size = new Size(320, 32);
            TabStop = true;
        }

        public bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // Assigning the current value returns early, so CheckedChanged fires only on a
                // real change. The click and key handlers flip the value, so they always raise it.
                if (isChecked == value)
                {
                    return;
                }
                isChecked = value;
                // The repaint is queued before the event is raised, and Checked already holds the
                // new value when handlers run.
                Invalidate();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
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
            // pressed is cleared here as well, so dragging off the control with the button held
            // does not leave the pressed color showing.
            pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pressed state. Other buttons still reach the base
            // handler.
            if (e.Button == MouseButtons.Left)
            {
                pressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (Enabled)
            {
                Checked = !Checked;
            }
            base.OnClick(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Space and Return toggle the box the same way a click does, and the key is marked
            // handled.
            if (Enabled && (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return))
            {
                Checked = !Checked;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            Invalidate();
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            base.OnLostFocus(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            Color backColor = ThemeHelper.ResolveBackColor(this);
            using (SolidBrush backBrush = new SolidBrush(backColor))
            {
                e.Graphics.FillRectangle(backBrush, ClientRectangle);
            }
            // With the default height of 32, the box top is (32 - 18) / 2 = 7, which centers it
            // vertically.
            int boxSize = 18;
            Rectangle box = new Rectangle(0, (Height - boxSize) / 2, boxSize, boxSize);
            // A disabled box uses ControlBack. When checked, pressed wins over hovered, giving
            // AccentColor, then NeonHover, then NeonBright. When unchecked, hover gives
            // ControlBack; otherwise the box takes backColor, so only the border outlines it.
            Color fillColor = !Enabled ? ThemeHelper.ControlBack : (isChecked ? (pressed ? ThemeHelper.AccentColor : (hovered ? ThemeHelper.NeonHover : ThemeHelper.NeonBright)) : (hovered ? ThemeHelper.ControlBack : backColor));
            Color borderColor = !Enabled ? ThemeHelper.BorderColor : (isChecked || hovered || Focused ? ThemeHelper.AccentDim : ThemeHelper.BorderColor);
            using (GraphicsPath path = ThemeHelper.RoundedRectanglePath(box, 4))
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
            // Three points measured from the box corner draw a short stroke down from (4,9) to
            // (8,13), then a longer stroke up to (14,5), with round caps.
            if (isChecked)
            {
                using (Pen checkPen = new Pen(ThemeHelper.DeepBlack, 2f))
                {
                    checkPen.StartCap = LineCap.Round;
                    checkPen.EndCap = LineCap.Round;
                    e.Graphics.DrawLines(checkPen, new Point[3]
                    {
                        new Point(box.Left + 4, box.Top + 9),
                        new Point(box.Left + 8, box.Top + 13),
                        new Point(box.Left + 14, box.Top + 5)
                    });
                }
            }
            Color textColor = Enabled ? ThemeHelper.TextPrimary : ThemeHelper.TextMuted;
            // Text starts at x = 28, which is 10 pixels right of the box. It stays on one line and
            // ends in an ellipsis when Width - 28 is too narrow.
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(28, 0, Width - 28, Height), textColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }
    }
}

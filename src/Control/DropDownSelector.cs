/*
 * Shows the selected CatalogEntry's flag and display name in a rounded box with a chevron. A
 * click, or Space, Return or Down, opens a pop-up listing all entries. SetItems and
 * SelectItemByCode fill the list and set the selection without raising events. Only choosing an
 * entry in the pop-up reaches CommitSelection, which raises SelectionChanged when the language
 * code differs. The pop-up is a ToolStripDropDown hosting a bordered panel and an owner-drawn
 * ListBox, and it is rebuilt on every open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class DropDownSelector : Control
    {
        private CatalogEntry selectedItem;
        private bool hovered;
        private bool droppedDown;
        /// <summary>
        /// Set when the pop-up auto-closed because of a click on this control, so the Click that
        /// follows from that same press does not reopen it.
        /// </summary>
        private bool closedByOwnClick;
        private ToolStripDropDown dropDown;
        /// <summary>
        /// The last pop-up that closed. It is disposed after the next one is shown or when the
        /// control is disposed, not inside its own Closed handler.
        /// </summary>
        private ToolStripDropDown closedDropDown;
        private ListBox listBox;

        public event EventHandler SelectionChanged;

        private readonly List<CatalogEntry> items = new List<CatalogEntry>();
        /// <summary>
        /// The control owns this font. It is used for the header text and the list rows, and it is
        /// disposed in Dispose.
        /// </summary>
        private readonly Font itemFont = ThemeHelper.CreateFont(9f, FontStyle.Bold);

        public DropDownSelector()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Cursor = Cursors.Hand;
            Size = new Size(168, 34);
            TabStop = true;
            Font = itemFont;
        }

        public CatalogEntry SelectedItem
        {
            get
            {
                return selectedItem;
            }
        }

        public void SetItems(IEnumerable<CatalogEntry> entries)
        {
            // Replacing the items leaves selectedItem as it was. SelectItemByCode picks an entry
            // from the new list.
            items.Clear();
            if (entries != null)
            {
                items.AddRange(entries);
            }
            Invalidate();
        }

        /// <summary>
        /// Matching ignores case. If no entry matches, the first item is selected; with an empty
        /// list the selection stays unchanged. No SelectionChanged is raised either way.
        /// </summary>
        public void SelectItemByCode(string code)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (string.Equals(items[i].LanguageCode, code, StringComparison.OrdinalIgnoreCase))
                {
                    selectedItem = items[i];
                    Invalidate();
                    return;
                }
            }
            if (items.Count > 0)
            {
                selectedItem = items[0];
                Invalidate();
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
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // The base Click runs first. The flag is then consumed, so only the one click that
            // closed the pop-up is ignored.
            base.OnClick(e);
            if (closedByOwnClick)
            {
                closedByOwnClick = false;
                return;
            }
            ToggleDropDown();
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

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // These keys open the pop-up, or close it if it is already open.
            if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return || e.KeyCode == Keys.Down)
            {
                ToggleDropDown();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ThemeHelper.ApplyQualitySettings(e.Graphics);
            using (SolidBrush backBrush = new SolidBrush(ThemeHelper.ResolveBackColor(this)))
            {
                e.Graphics.FillRectangle(backBrush, ClientRectangle);
            }
            Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            // The border is AccentDim when the pop-up is open or the control is focused, a fixed
            // color on hover, and BorderColor otherwise.
            Color borderColor = droppedDown || Focused ? ThemeHelper.AccentDim : (hovered ? Color.FromArgb(90, 90, 98) : ThemeHelper.BorderColor);
            using (GraphicsPath path = ThemeHelper.RoundedRectanglePath(bounds, ThemeHelper.CornerRadius))
            {
                using (SolidBrush fillBrush = new SolidBrush(ThemeHelper.ControlBack))
                {
                    using (Pen borderPen = new Pen(borderColor))
                    {
                        e.Graphics.FillPath(fillBrush, path);
                        e.Graphics.DrawPath(borderPen, path);
                    }
                }
            }
            // When nothing is selected, the fallback text and flag code come from StringTable.
            string text = selectedItem != null ? selectedItem.DisplayName : StringTable.GetString328();
            Image flag = FlagImages.GetFlag(selectedItem != null ? selectedItem.LanguageCode : StringTable.GetString327());
            e.Graphics.DrawImage(flag, 11, (Height - flag.Height) / 2, flag.Width, flag.Height);
            // The text area runs from x = 38 to Width - 22. The right 22 pixels are left for the
            // chevron, which is centered at Width - 16.
            TextRenderer.DrawText(e.Graphics, text, itemFont, new Rectangle(38, 0, Width - 60, Height), ThemeHelper.TextPrimary, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
            using (Pen arrowPen = new Pen(ThemeHelper.TextMuted, 1.5f))
            {
                arrowPen.StartCap = LineCap.Round;
                arrowPen.EndCap = LineCap.Round;
                int arrowX = Width - 16;
                int arrowY = Height / 2;
                // The chevron points up while the pop-up is open and down while it is closed.
                // Either way it is 8 pixels wide and 4 pixels high.
                if (droppedDown)
                {
                    e.Graphics.DrawLines(arrowPen, new Point[3]
                    {
                        new Point(arrowX - 4, arrowY + 2),
                        new Point(arrowX, arrowY - 2),
                        new Point(arrowX + 4, arrowY + 2)
                    });
                }
                else
                {
                    e.Graphics.DrawLines(arrowPen, new Point[3]
                    {
                        new Point(arrowX - 4, arrowY - 2),
                        new Point(arrowX, arrowY + 2),
                        new Point(arrowX + 4, arrowY - 2)
                    });
                }
            }
        }

        private void ToggleDropDown()
        {
            if (droppedDown)
            {
                CloseDropDown();
            }
            else
            {
                ShowDropDown();
            }
        }

        private void ShowDropDown()
        {
            // With no items nothing opens, and droppedDown stays false.
            if (items.Count == 0)
            {
                return;
            }
            int width = Width;
            // Rows are 32 pixels high and the list is capped at 384 pixels, which is 12 rows. For
            // example, 5 items give 160 pixels, while 20 items give 384 and the list scrolls.
            int height = Math.Min(items.Count * 32, 384);
            listBox = new ListBox
            {
                BorderStyle = BorderStyle.None,
                BackColor = ThemeHelper.ControlBack,
                ForeColor = ThemeHelper.TextPrimary,
                Font = itemFont,
                IntegralHeight = false,
                ItemHeight = 32,
                Size = new Size(width - 2, height),
                Location = new Point(1, 1),
                Cursor = Cursors.Hand,
                DrawMode = DrawMode.OwnerDrawFixed
            };
            // Entries go into the ListBox in the same order as items. That lets the draw and
            // commit handlers index items with the ListBox index.
            foreach (CatalogEntry entry in items)
            {
                listBox.Items.Add(entry);
                if (selectedItem != null && string.Equals(entry.LanguageCode, selectedItem.LanguageCode, StringComparison.OrdinalIgnoreCase))
                {
                    listBox.SelectedItem = entry;
                }
            }
            listBox.DrawItem += ListBox_DrawItem;
            listBox.MouseUp += ListBox_MouseUp;
            listBox.KeyDown += ListBox_KeyDown;
            // The panel is 2 pixels wider and taller than the list. With the list at (1,1), the
            // panel's BorderColor background shows as a 1-pixel frame around it.
            Panel panel = new Panel
            {
                Size = new Size(width, height + 2),
                BackColor = ThemeHelper.BorderColor,
                Padding = Padding.Empty
            };
            panel.Controls.Add(listBox);
            ToolStripControlHost host = new ToolStripControlHost(panel)
            {
                Margin = Padding.Empty,
                Padding = Padding.Empty,
                AutoSize = false,
                Size = panel.Size
            };
            dropDown = new ToolStripDropDown
            {
                Padding = Padding.Empty,
                Margin = Padding.Empty,
                AutoClose = true,
                DropShadowEnabled = true,
                BackColor = ThemeHelper.ControlBack
            };
            dropDown.Items.Add(host);
            dropDown.Closed += DropDown_Closed;
            // droppedDown is set before Show, so the header repaints with the open border and the
            // upward chevron.
            droppedDown = true;
            Invalidate();
            // The pop-up opens 3 pixels below the control's bottom edge, aligned with its left
            // edge.
            dropDown.Show(this, new Point(0, Height + 3));
            closedDropDown?.Dispose();
            // Focus moves into the list so that arrow keys, Return and Escape reach the ListBox
            // and ListBox_KeyDown.
            listBox.Focus();
        }

        private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= items.Count)
            {
                return;
            }
            CatalogEntry entry = items[e.Index];
            // The selected row gets PanelBack and a 2-pixel NeonBright bar at its left edge, inset
            // 6 pixels top and bottom. For 32-pixel rows the bar is 20 pixels tall.
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            using (SolidBrush backBrush = new SolidBrush(selected ? ThemeHelper.PanelBack : ThemeHelper.ControlBack))
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
            }
            if (selected)
            {
                using (SolidBrush markerBrush = new SolidBrush(ThemeHelper.NeonBright))
                {
                    e.Graphics.FillRectangle(markerBrush, new Rectangle(e.Bounds.Left, e.Bounds.Top + 6, 2, e.Bounds.Height - 12));
                }
            }
            Image flag = FlagImages.GetFlag(entry.LanguageCode);
            e.Graphics.DrawImage(flag, e.Bounds.X + 10, e.Bounds.Y + (e.Bounds.Height - flag.Height) / 2);
            TextRenderer.DrawText(e.Graphics, entry.DisplayName, itemFont, new Rectangle(e.Bounds.X + 38, e.Bounds.Y, e.Bounds.Width - 46, e.Bounds.Height), ThemeHelper.TextPrimary, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
        }

        private void CommitSelection()
        {
            // If the list is gone or has no valid selected index, the pop-up just closes and the
            // selection stays as it was.
            if (listBox == null || listBox.SelectedIndex < 0 || listBox.SelectedIndex >= items.Count)
            {
                CloseDropDown();
                return;
            }
            // The entry is read before CloseDropDown runs, because CloseDropDown clears listBox.
            CatalogEntry entry = items[listBox.SelectedIndex];
            // Picking the entry that is already selected still closes the pop-up but raises no
            // event. The comparison is by language code, ignoring case.
            bool changed = selectedItem == null || !string.Equals(selectedItem.LanguageCode, entry.LanguageCode, StringComparison.OrdinalIgnoreCase);
            selectedItem = entry;
            CloseDropDown();
            if (changed)
            {
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void CloseDropDown()
        {
            if (dropDown != null)
            {
                // The field is cleared before Close, so once Close runs, dropDown no longer refers
                // to the closing pop-up and a later toggle builds a new one.
                ToolStripDropDown current = dropDown;
                dropDown = null;
                current.Close();
            }
            // These fields are cleared here as well as in DropDown_Closed, so the state is reset
            // whichever path closes the pop-up.
            listBox = null;
            droppedDown = false;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseDropDown();
                closedDropDown?.Dispose();
                itemFont.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ListBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CommitSelection();
            }
        }

        private void ListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                CommitSelection();
                return;
            }
            if (e.KeyCode == Keys.Escape)
            {
                CloseDropDown();
            }
        }

        private void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Set only when a click in the app closed the pop-up and the cursor is over this
            // control. For example, clicking the header while the list is open closes it through
            // AutoClose, and OnClick then sees the flag and skips reopening it.
            closedByOwnClick = e.CloseReason == ToolStripDropDownCloseReason.AppClicked && ClientRectangle.Contains(PointToClient(Cursor.Position));
            droppedDown = false;
            listBox = null;
            dropDown = null;
            // Kept for later disposal rather than disposed here.
            closedDropDown = (ToolStripDropDown)sender;
            Invalidate();
        }
    }
}

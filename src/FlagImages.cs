using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace App.Controls
{
    internal static class FlagImages
    {
        private static readonly Dictionary<string, Image> Cache = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);

        public static Image GetFlag(string code)
        {
            if (String.IsNullOrEmpty(code)) code = StringTable.GetString327();
            Image cached;
            if (Cache.TryGetValue(code, out cached)) return cached;
            cached = CreateFlag(code.ToLowerInvariant());
            Cache[code] = cached;
            return cached;
        }

        private static Image CreateFlag(string code)
        {
            Bitmap image = new Bitmap(22, 16);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.SmoothingMode = SmoothingMode.None;
                g.Clear(Color.FromArgb(40, 40, 40));
                bool drawn = false;
                if (code != null && code.Length == 2)
                {
                    switch (code[0])
                    {
                        case 'f':
                            if (code == StringTable.GetString37())
                            {
                                FillRect(g, 0, 0, 7, 16, Color.FromArgb(0, 85, 164));
                                FillRect(g, 7, 0, 8, 16, Color.White);
                                FillRect(g, 15, 0, 7, 16, Color.FromArgb(239, 65, 53));
                                drawn = true;
                            }
                            break;
                        case 'e':
                            if (code == StringTable.GetString167())
                            {
                                FillRect(g, 0, 0, 22, 16, Color.FromArgb(1, 33, 105));
                                using (Pen cross = new Pen(Color.White, 3))
                                using (Pen accent = new Pen(Color.FromArgb(200, 16, 46), 1.5f))
                                {
                                    g.DrawLine(cross, 0, 0, 22, 16);
                                    g.DrawLine(cross, 22, 0, 0, 16);
                                    g.DrawLine(accent, 0, 0, 22, 16);
                                    g.DrawLine(accent, 22, 0, 0, 16);
                                    FillRect(g, 9, 0, 4, 16, Color.White);
                                    FillRect(g, 0, 6, 22, 4, Color.White);
                                    FillRect(g, 10, 0, 2, 16, Color.FromArgb(200, 16, 46));
                                    FillRect(g, 0, 7, 22, 2, Color.FromArgb(200, 16, 46));
                                }
                                drawn = true;
                            }
                            else if (code == StringTable.GetString39())
                            {
                                FillRect(g, 0, 0, 22, 4, Color.FromArgb(198, 11, 30));
                                FillRect(g, 0, 4, 22, 8, Color.FromArgb(255, 196, 0));
                                FillRect(g, 0, 12, 22, 4, Color.FromArgb(198, 11, 30));
                                drawn = true;
                            }
                            break;
                        case 'd':
                            if (code == StringTable.GetString38())
                            {
                                FillRect(g, 0, 0, 22, 5, Color.Black);
                                FillRect(g, 0, 5, 22, 6, Color.FromArgb(221, 0, 0));
                                FillRect(g, 0, 11, 22, 5, Color.FromArgb(255, 206, 0));
                                drawn = true;
                            }
                            break;
                        case 'i':
                            if (code == StringTable.GetString40())
                            {
                                FillRect(g, 0, 0, 7, 16, Color.FromArgb(0, 146, 70));
                                FillRect(g, 7, 0, 8, 16, Color.White);
                                FillRect(g, 15, 0, 7, 16, Color.FromArgb(206, 43, 55));
                                drawn = true;
                            }
                            break;
                        case 'p':
                            if (code == StringTable.GetString171())
                            {
                                FillRect(g, 0, 0, 8, 16, Color.FromArgb(0, 102, 0));
                                FillRect(g, 8, 0, 14, 16, Color.FromArgb(255, 0, 0));
                                using (SolidBrush yellow = new SolidBrush(Color.FromArgb(255, 204, 0))) g.FillEllipse(yellow, 5, 4, 8, 8);
                                drawn = true;
                            }
                            else if (code == StringTable.GetString173())
                            {
                                FillRect(g, 0, 0, 22, 8, Color.White);
                                FillRect(g, 0, 8, 22, 8, Color.FromArgb(220, 20, 60));
                                drawn = true;
                            }
                            break;
                        case 'n':
                            if (code == StringTable.GetString172())
                            {
                                FillRect(g, 0, 0, 22, 5, Color.FromArgb(174, 28, 40));
                                FillRect(g, 0, 5, 22, 6, Color.White);
                                FillRect(g, 0, 11, 22, 5, Color.FromArgb(33, 70, 139));
                                drawn = true;
                            }
                            break;
                        case 'r':
                            if (code == StringTable.GetString174())
                            {
                                FillRect(g, 0, 0, 22, 5, Color.White);
                                FillRect(g, 0, 5, 22, 6, Color.FromArgb(0, 57, 166));
                                FillRect(g, 0, 11, 22, 5, Color.FromArgb(213, 43, 30));
                                drawn = true;
                            }
                            break;
                        case 't':
                            if (code == StringTable.GetString175())
                            {
                                FillRect(g, 0, 0, 22, 16, Color.FromArgb(227, 10, 23));
                                using (SolidBrush white = new SolidBrush(Color.White))
                                {
                                    g.FillEllipse(white, 5, 3, 10, 10);
                                    using (SolidBrush red = new SolidBrush(Color.FromArgb(227, 10, 23))) g.FillEllipse(red, 8, 4, 8, 8);
                                }
                                drawn = true;
                            }
                            break;
                        case 'z':
                            if (code == StringTable.GetString176())
                            {
                                FillRect(g, 0, 0, 22, 16, Color.FromArgb(222, 41, 16));
                                using (SolidBrush yellow = new SolidBrush(Color.FromArgb(255, 222, 0))) FillStar(g, yellow, 5, 5, 3);
                                drawn = true;
                            }
                            break;
                        case 'j':
                            if (code == StringTable.GetString177())
                            {
                                FillRect(g, 0, 0, 22, 16, Color.White);
                                using (SolidBrush red = new SolidBrush(Color.FromArgb(188, 0, 45))) g.FillEllipse(red, 7, 3, 9, 9);
                                drawn = true;
                            }
                            break;
                    }
                }

                if (!drawn) FillRect(g, 0, 0, 22, 16, Color.FromArgb(80, 80, 80));
                using (Pen border = new Pen(Color.FromArgb(60, 60, 60))) g.DrawRectangle(border, 0, 0, 21, 15);
            }
            return image;
        }

        private static void FillRect(Graphics g, int x, int y, int width, int height, Color color)
        {
            using (SolidBrush brush = new SolidBrush(color)) g.FillRectangle(brush, x, y, width, height);
        }

        private static void FillStar(Graphics g, Brush brush, float cx, float cy, float outer)
        {
            PointF[] points = new PointF[10];
            for (int i = 0; i < 10; i++)
            {
                double angle = Math.PI / 2.0 + i * Math.PI / 5.0;
                float radius = i % 2 == 0 ? outer : outer * 0.4f;
                points[i] = new PointF(cx + (float)(Math.Cos(angle) * radius), cy - (float)(Math.Sin(angle) * radius));
            }

            g.FillPolygon(brush, points);
        }
    }
}

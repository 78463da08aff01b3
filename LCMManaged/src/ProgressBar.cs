using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// A bar drawn from pictures: the background picture over the whole bar, the foreground
    /// picture over the part Value fills, the overlay picture over the whole bar, and Text on top.
    /// The leading and trailing sizes are the picture's ends, drawn unscaled; the middle is
    /// stretched. Value may lie outside Minimum..Maximum; the bar is then empty or full.
    /// </summary>
    public class ProgressBar : Control
    {
        public enum DrawMethod
        {
            Stretch
        }

        public enum MarqueeStyle
        {
            TileWrap
        }

        public enum BarType
        {
            Progress
        }

        private Image backgroundPicture;
        private Image foregroundPicture;
        private Image overlayPicture;
        private int minimum = 0;
        private int maximum = 100;
        private int value = 0;

        public ProgressBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        #region Pictures
        public Image BackgroundPicture
        {
            get { return backgroundPicture; }
            set { backgroundPicture = value; Invalidate(); }
        }

        public Image ForegroundPicture
        {
            get { return foregroundPicture; }
            set { foregroundPicture = value; Invalidate(); }
        }

        public Image OverlayPicture
        {
            get { return overlayPicture; }
            set { overlayPicture = value; Invalidate(); }
        }

        public DrawMethod BackgroundDrawMethod { get; set; }
        public DrawMethod ForegroundDrawMethod { get; set; }
        public DrawMethod OverlayDrawMethod { get; set; }

        public int BackgroundLeadingSize { get; set; }
        public int BackgroundTrailingSize { get; set; }
        public int ForegroundLeadingSize { get; set; }
        public int ForegroundTrailingSize { get; set; }
        public int OverlayLeadingSize { get; set; }
        public int OverlayTrailingSize { get; set; }
        #endregion

        #region Bar
        // The progress type draws no marquee; these keep what the designer sets.
        public BarType Type { get; set; }
        public MarqueeStyle Marquee { get; set; }
        public int MarqueeWidth { get; set; }

        public int Minimum
        {
            get { return minimum; }
            set { minimum = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = value; Invalidate(); }
        }

        public int Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    Invalidate();
                }
            }
        }
        #endregion

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bar = ClientRectangle;
            e.Graphics.Clear(BackColor);
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

            DrawPicture(e.Graphics, backgroundPicture, bar, BackgroundLeadingSize, BackgroundTrailingSize);

            if (maximum > minimum)
            {
                int filled = Math.Max(minimum, Math.Min(maximum, value)) - minimum;
                int width = (int)((long)bar.Width * filled / (maximum - minimum));
                DrawPicture(e.Graphics, foregroundPicture, new Rectangle(bar.X, bar.Y, width, bar.Height),
                            ForegroundLeadingSize, ForegroundTrailingSize);
            }

            DrawPicture(e.Graphics, overlayPicture, bar, OverlayLeadingSize, OverlayTrailingSize);

            if (!string.IsNullOrEmpty(Text))
            {
                using (StringFormat format = new StringFormat())
                using (SolidBrush brush = new SolidBrush(ForeColor))
                {
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString(Text, Font, brush, bar, format);
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Draws the picture's leading and trailing ends unscaled at the ends of the area (both
        /// cut down to fit the picture and the area) and stretches its middle between them.
        /// </summary>
        private static void DrawPicture(Graphics g, Image picture, Rectangle area, int leading, int trailing)
        {
            if (picture == null || area.Width <= 0 || area.Height <= 0)
                return;

            int lead = Math.Min(leading, picture.Width / 2);
            int trail = Math.Min(trailing, picture.Width - lead - 1);
            int destLead = Math.Min(lead, area.Width / 2);
            int destTrail = Math.Min(trail, area.Width - destLead);

            DrawPart(g, picture, new Rectangle(area.X, area.Y, destLead, area.Height),
                     new Rectangle(0, 0, destLead, picture.Height));
            DrawPart(g, picture, new Rectangle(area.X + destLead, area.Y, area.Width - destLead - destTrail, area.Height),
                     new Rectangle(lead, 0, picture.Width - lead - trail, picture.Height));
            DrawPart(g, picture, new Rectangle(area.Right - destTrail, area.Y, destTrail, area.Height),
                     new Rectangle(picture.Width - destTrail, 0, destTrail, picture.Height));
        }

        /// <summary>
        /// Draws a part of the picture scaled into dest. Tiling the part past its edges keeps
        /// the scaled edges from fading into the transparent outside; the clip keeps the tiles
        /// inside dest.
        /// </summary>
        private static void DrawPart(Graphics g, Image picture, Rectangle dest, Rectangle source)
        {
            GraphicsState state = g.Save();
            g.SetClip(dest, CombineMode.Intersect);
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetWrapMode(WrapMode.TileFlipXY);
                g.DrawImage(picture, dest, source.X, source.Y, source.Width, source.Height, GraphicsUnit.Pixel, attributes);
            }
            g.Restore(state);
        }
    }
}

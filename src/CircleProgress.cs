/*
 * Draws a circular progress ring on a PictureBox. A timer repaints the control about every 16 ms.
 * Each paint fills a full disc in CircleColor, then a pie sector in ProgressColor, then a centred
 * disc in BackColor, so only a ring shows. In normal mode the sector eases toward Value/Maximum
 * over successive frames. In marquee mode the timer turns a start angle, so the sector rotates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace CircleProgressBar
{
    public class CircleProgress : PictureBox
    {
        public CircleProgress()
        {
            // The timer starts here and keeps repainting until Dispose releases it.
            Updater = new Timer();
            Updater.Interval = 16; //60 fps
            Updater.Tick += Updater_Tick;
            Updater.Start();

            Value = 0;
            Maximum = 100;

            Smoothing = 32.0F;
            Smoothed = 0.0F;

            ProgressColor = Color.Green;
            CircleColor = Color.DarkGreen;
            ProgressWidth = 128.0F;

            IsMarquee = false;
            AnimationSpeed = 0.05F;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Updater.Dispose();
            base.Dispose(disposing);
        }

        void Animator_Tick(object sender, EventArgs e)
        {
            
        }

        void Updater_Tick(object sender, EventArgs e)
        {
            // In the designer the tick does nothing, so nothing animates or refreshes there.
            if(DesignMode) { return; }
            if(IsMarquee)
            {
                // Keeps the angle below 360: 359.98 plus 0.05 becomes 0.03 rather than 360.03.
                if (Marquee + AnimationSpeed < 360) Marquee += AnimationSpeed;
                else Marquee = Marquee + AnimationSpeed - 360;
            }
            Refresh();
        }

        private Timer Updater;
        public int Value;
        public int Maximum;
        public float Smoothing;
        public Color ProgressColor;
        public Color CircleColor;
        public float ProgressWidth;
        public float AnimationSpeed;
        public bool IsMarquee;

        /// <summary>
        /// Smoothed is the fraction actually drawn and carries over between paints, which is what
        /// lets the arc ease in.
        /// </summary>
        private float Smoothed;
        private float Marquee;

        private float Clamp(float value, float min, float max)
        {
            // Not-a-number, as from Value 0 of Maximum 0, is taken as max.
            if (!(value <= max)) value = max;
            if (value < min) value = min;

            return value;
        }

        public void Increment(int increment)
        {
            // Value is not bounded here; OnPaint clamps the fraction it draws instead.
            Value = Value + increment;
        }

        public void Decrement(int decrement)
        {
            Value = Value - decrement;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                if (!IsMarquee)
                {
                    Graphics graphics = pe.Graphics;

                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    using (Brush brush = new SolidBrush(CircleColor)) graphics.FillEllipse(brush, new RectangleF(0, 0, Width, Height));

                    // With Value 30 and Maximum 100, (100-30)/100 = 0.7 and perc is 0.3; Value
                    // above Maximum gives 1, negative Value gives 0.
                    float perc = 1 - Clamp((Maximum - Value) / (float)Maximum, 0.0F, 1.0F);
                    // Each paint closes 1/Smoothing of the gap: from 0 toward 0.3 with Smoothing
                    // 32, the first step is about 0.0094.
                    Smoothed = Smoothed + (perc - Smoothed) / Smoothing;

                    // The sweep starts at -90 degrees, the top, and runs clockwise.
                    using (Brush brush = new SolidBrush(ProgressColor)) graphics.FillPie(brush, new Rectangle(0, 0, Width, Height), -90, Smoothed * 360F);
                    
                    // With Width 200 and ProgressWidth 128 the hole is 72 wide, leaving a 64-pixel
                    // ring; ProgressWidth at or above Width gives no hole, so a filled pie shows.
                    float width = Clamp(Width - ProgressWidth, 0.0F, Width);
                    float height = Clamp(Height - ProgressWidth, 0.0F, Height);
                    using (Brush brush = new SolidBrush(BackColor)) graphics.FillEllipse(brush, new RectangleF(Width / 2 - width / 2, Height / 2 - height / 2, width, height));
                }
                else
                {
                    Graphics graphics = pe.Graphics;

                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    using (Brush brush = new SolidBrush(CircleColor)) graphics.FillEllipse(brush, new RectangleF(0, 0, Width, Height));

                    float perc = 1 - Clamp((Maximum - Value) / (float)Maximum, 0.0F, 1.0F);
                    Smoothed = Smoothed + (perc - Smoothed) / Smoothing;

                    // The sector starts at the rotating Marquee angle and sweeps by the unclamped
                    // Value/Maximum.
                    using (Brush brush = new SolidBrush(ProgressColor)) graphics.FillPie(brush, new Rectangle(0, 0, Width, Height), Marquee, (Value / (float)Maximum) * 360F);

                    float width = Clamp(Width - ProgressWidth, 0.0F, Width);
                    float height = Clamp(Height - ProgressWidth, 0.0F, Height);
                    using (Brush brush = new SolidBrush(BackColor)) graphics.FillEllipse(brush, new RectangleF(Width / 2 - width / 2, Height / 2 - height / 2, width, height));
                }
            } catch (Exception)
            {
                // A drawing exception clears the surface rather than leaving the paint event.
                pe.Graphics.Clear(Color.Empty);
            }
        }
    }
}

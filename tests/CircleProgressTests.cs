/*
 * Renders a CircleProgress into a 100 by 100 bitmap, using a distinct colour for progress, ring
 * and background. The tests then sample pixels at chosen angles and radii to find where the arc
 * ends. Make fixes the geometry and colours, Draw paints, At reads one point, and Tick drives the
 * private timer so that marquee steps run without a message loop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
namespace CircleProgressBar.Tests
{
    public class CircleProgressTests
    {
        static readonly int Progress = Color.Red.ToArgb(), Circle = Color.Lime.ToArgb(), Back = Color.Blue.ToArgb();

        // A ring from radius 30 to 50 around (50, 50): ProgressWidth 40 leaves a disc of 60.
        static CircleProgress Make(int value)
        {
            CircleProgress circle = new CircleProgress();
            circle.Size = new Size(100, 100);
            circle.ProgressWidth = 40;
            circle.ProgressColor = Color.Red;
            circle.CircleColor = Color.Lime;
            circle.BackColor = Color.Blue;
            circle.Smoothing = 1;
            circle.Value = value;
            return circle;
        }

        static Bitmap Draw(CircleProgress circle)
        {
            Bitmap bitmap = new Bitmap(100, 100);
            circle.DrawToBitmap(bitmap, new Rectangle(0, 0, 100, 100));
            return bitmap;
        }

        // The colour at a radius and an angle in degrees clockwise from the top.
        static int At(Bitmap bitmap, double degrees, double radius = 40)
        {
            double angle = degrees * Math.PI / 180;
            // Screen y grows downward, so the cosine is subtracted; at 90 degrees and radius 40
            // this reads pixel (90, 50). The casts truncate toward zero.
            return bitmap.GetPixel((int)(50 + radius * Math.Sin(angle)), (int)(50 - radius * Math.Cos(angle))).ToArgb();
        }

        static void Tick(CircleProgress circle)
        {
            // Reads the private Updater field and calls the protected OnTick of the Windows Forms
            // Timer, which raises Tick at once.
            object updater = typeof(CircleProgress).GetField("Updater", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(circle);
            typeof(Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(updater, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void RingFillsClockwiseFromTheTop()
        {
            CircleProgress circle = Make(25);
            Bitmap bitmap = Draw(circle);
            // At 25 of 100 the arc spans 0 to 90 degrees, and the centre lies inside the inner
            // disc.
            Assert.Equal(Progress, At(bitmap, 45));
            Assert.Equal(Circle, At(bitmap, 135));
            Assert.Equal(Back, At(bitmap, 0, 0));
            // The test expects 150 to fill the whole ring and -10 to show no progress at all.
            circle.Value = 150;
            Assert.Equal(Progress, At(Draw(circle), 315));
            circle.Value = -10;
            Assert.Equal(Circle, At(Draw(circle), 350));
            circle.Value = 25;
            // With width 100 the ring is expected to reach in to radius 10, leaving no disc.
            circle.ProgressWidth = 100;
            Assert.Equal(Progress, At(Draw(circle), 45, 10));
            // Maximum is set to 0 before Value, and drawing with a zero maximum must not throw.
            circle.Value = circle.Maximum = 0;
            Draw(circle);
            circle.Value = 25;
            circle.Maximum = 100;
            Assert.Equal(Progress, At(Draw(circle), 45, 10));
        }

        [Fact]
        public void SmoothingHalvesTheGapEachPaint()
        {
            CircleProgress circle = Make(100);
            circle.Smoothing = 2;
            Bitmap bitmap = Draw(circle);
            // With Smoothing 2 the first paint reaches half of 360, so 170 is filled and 190 is
            // not; the next paint halves the remaining 180 to end at 270.
            Assert.Equal(Progress, At(bitmap, 170));
            Assert.Equal(Circle, At(bitmap, 190));
            bitmap = Draw(circle);
            Assert.Equal(Progress, At(bitmap, 260));
            Assert.Equal(Circle, At(bitmap, 280));
        }

        [Fact]
        public void IncrementAndDecrementMoveTheRing()
        {
            CircleProgress circle = Make(0);
            circle.Increment(50);
            // A value of 50 gives 180 degrees; after Decrement(25) the arc ends at 90, so 100 is
            // empty.
            Assert.Equal(Progress, At(Draw(circle), 170));
            circle.Decrement(25);
            Assert.Equal(Circle, At(Draw(circle), 100));
        }

        // A 90 degree arc, unsmoothed, from Marquee: at 0 it covers 90 to 180 degrees from the top.
        [Fact]
        public void MarqueeTurnsByAnimationSpeedEachTick()
        {
            CircleProgress circle = Make(25);
            circle.Smoothing = 32;
            circle.IsMarquee = true;
            circle.AnimationSpeed = 300;
            Assert.Equal(Progress, At(Draw(circle), 170));
            Tick(circle);
            // Each tick turns the 90 to 180 arc by 300 degrees, first to 30 to 120, then to 330 to
            // 60.
            Assert.Equal(Progress, At(Draw(circle), 45));
            Tick(circle);
            Assert.Equal(Progress, At(Draw(circle), 345));
        }

        /// <summary>
        /// Reports DesignMode as true and offers no container or services.
        /// </summary>
        class DesignSite : ISite
        {
            public IComponent Component { get; set; }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return true; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return null; }
        }

        [Fact]
        public void DesignerTickLeavesTheArc()
        {
            CircleProgress circle = Make(25);
            circle.IsMarquee = true;
            circle.AnimationSpeed = 300;
            circle.Site = new DesignSite { Component = circle };
            Tick(circle);
            // In design mode the tick is expected to leave the arc at 90 to 180.
            Assert.Equal(Progress, At(Draw(circle), 170));
        }
    }
}

/*
 * Builds a window with two CircleProgress controls and runs the Windows Forms message loop on it.
 * One control is moved by the +10 and -10 buttons through Increment and Decrement, and the other
 * is left in marquee mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace CircleProgressBar
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that runs its message
        /// loop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "CircleProgress";
            form.ClientSize = new Size(340, 210);

            CircleProgress progress = new CircleProgress();
            progress.Bounds = new Rectangle(10, 10, 150, 150);

            Button increment = new Button();
            increment.Text = "+10";
            increment.Bounds = new Rectangle(10, 170, 70, 30);
            // Each click changes the same captured control by 10.
            increment.Click += (sender, e) => progress.Increment(10);

            Button decrement = new Button();
            decrement.Text = "-10";
            decrement.Bounds = new Rectangle(90, 170, 70, 30);
            decrement.Click += (sender, e) => progress.Decrement(10);

            // The busy ring spins by itself; Value sets the length of its arc.
            CircleProgress busy = new CircleProgress();
            busy.Bounds = new Rectangle(180, 10, 150, 150);
            busy.IsMarquee = true;
            busy.Value = 25;

            form.Controls.AddRange(new Control[] { progress, increment, decrement, busy });
            Application.Run(form);
        }
    }
}

/*
 * Shows a real Form1, types two bytes, clicks Analyze and checks the output box. The computed CRC
 * 16 07 appears in the raw frame.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WelteZo.Tests
{
    public class Form1Tests
    {
        // Backend is created outside the test method: xunit waits for the background workers that one starts.
        private readonly Backend backend = Backend.Instance;

        [Fact]
        public void AnalyzedBytesAppearFormattedInTheOutputBox()
        {
            using (Form1 form = new Form1())
            {
                form.Show();
                form.Controls["textBoxBytes"].Text = "01 01";
                ((Button)form.Controls["buttonAnalyze"]).PerformClick();
                Control output = form.Controls["textBoxOutput"];
                // Pumps the message loop for up to five seconds, until the output reaches its
                // Slip-Frame part, so the assertions see the whole text.
                DateTime until = DateTime.Now.AddSeconds(5);
                while (!output.Text.Contains("Slip-Frame") && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Contains("Analyzed: -HCI-Frame", output.Text);
                Assert.Contains("Raw-Frame:  [004]: 01 01 16 07", output.Text);
            }
        }
    }
}

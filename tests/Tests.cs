/*
 * xUnit tests share one CX7000 opened on the port named by RF_PORT with a fixed layout, plus 1x1
 * yellow and blue images used as background and photo. They check results through side effects:
 * CX7000.log, which is expected to end with "print <path>", "retransfer" or "ngcard" after each
 * call; the BMPs saved in the temp folder; and the file named by RF_FILE, which is expected to
 * receive the serial text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Xunit;

namespace CX7000ClassLibrary
{
    public class Tests
    {
        static readonly CX7000 printer = Open(Environment.GetEnvironmentVariable("RF_PORT"));
        static readonly string back = Draw("back.png", Color.Yellow), photo = Draw("photo.png", Color.Blue);

        /// <summary>
        /// Empty when no log exists yet, so snapshots and comparisons still work before the first
        /// print.
        /// </summary>
        static string Log => File.Exists("CX7000.log") ? File.ReadAllText("CX7000.log") : "";

        static CX7000 Open(string port)
        {
            CX7000 cx = new CX7000();
            cx.InitValue(port);
            cx.SetPrintText(50, 50, 300, 400, 400, 50, "Sans", 30, 400, 150, "Sans", 30, 400, 250, "Sans", 30);
            return cx;
        }

        static string Draw(string name, Color color)
        {
            Bitmap b = new Bitmap(1, 1);
            b.SetPixel(0, 0, color);
            b.Save(name);
            return name;
        }

        /// <summary>
        /// Requires the log's last line to name this card's temp path, so the file checked is the
        /// one most recently sent to print.
        /// </summary>
        static Bitmap Card(string card)
        {
            card = Path.GetTempPath() + card;
            Assert.EndsWith("print " + card + "\n", Log);
            return new Bitmap(card);
        }

        /// <summary>
        /// Passes if any pixel in the 100x40 region at (left, top) has brightness under 0.3,
        /// meaning dark text landed there on the light card.
        /// </summary>
        static void AssertDark(string card, int left, int top)
        {
            Assert.Equal("OK", printer.getReturnString());
            bool dark = false;
            using (Bitmap b = Card(card))
                for (int x = left; x < left + 100; x++)
                    for (int y = top; y < top + 40; y++)
                        dark |= b.GetPixel(x, y).GetBrightness() < 0.3;
            Assert.True(dark);
        }

        [Fact]
        public void ReadIntegerReadsInt32OrDefault()
        {
            string ini = "test.ini";
            File.WriteAllText(ini, "[RF]\r\nBaudRate=115200\r\nBad=abc\r\n");
            // Section and key are expected to match regardless of case; missing keys and
            // non-numeric values both fall back to the default.
            Assert.Equal(115200, IniControl.ReadInteger(ini, "rf", "baudrate", 9600));
            Assert.Equal(9600, IniControl.ReadInteger(ini, "RF", "Missing", 9600));
            Assert.Equal(9600, IniControl.ReadInteger(ini, "RF", "Bad", 9600));
        }

        [Fact]
        public void PrintCmd2PrintsCardAndWritesRf()
        {
            Assert.Equal("OK", printer.PrintCmd2(back, photo, "", "", "", "RF-M1", "M1"));
            using (Bitmap b = Card("M1.bmp"))
            {
                // Hue 240 is blue: (200,250) lies inside the photo box spanning x 50..350 and y
                // 50..450. (700,320) lies outside it and the texts are empty, so it shows the
                // yellow background, hue 60.
                Assert.Equal(240, b.GetPixel(200, 250).GetHue());
                Assert.Equal(60, b.GetPixel(700, 320).GetHue());
            }
            // Gives the serial link time to deliver "RF-M1" to the file.
            Thread.Sleep(500);
            Assert.Contains("RF-M1", File.ReadAllText(Environment.GetEnvironmentVariable("RF_FILE")));
        }

        [Fact]
        public void FailedPrintsGiveThePrinterNothing()
        {
            // Both failures must stop before the printer call: the missing photo fails while
            // drawing, and the unopened port fails at the serial write, so the log stays
            // unchanged.
            string log = Log;
            Assert.NotEqual("OK", printer.PrintCmd2(back, "missing.png", "", "", "", "", "M2"));
            CX7000 cx = Open("/dev/ttyNone");
            Assert.NotEqual("OK", cx.getReturnString());
            cx.PrintCmd2(back, photo, "", "", "", "", "M3");
            Assert.Equal(log, Log);
        }

        [Fact]
        public void EachPrintDrawsItsText()
        {
            using (Image b = Image.FromFile(back))
            using (Image p = Image.FromFile(photo))
                printer.PrintCmd(b, p, "", "", "Text3", "");
            AssertDark("CX7000.bmp", 400, 250);
            printer.PrintCmd3(600, 400, "Free 3 of 9", 30, "*123*");
            AssertDark("CX7000.bmp", 600, 400);
            printer.PrintCmd4(back, photo, "", "", "", "Text4", "", "M4", 600, 400, "Sans", 30);
            AssertDark("M4.bmp", 600, 400);
            printer.PrintCmd5(back, photo, "", "", "", "wrapped inside the box", "", "M5", 600, 400, 300, 200);
            // The region from y 450 lies below the first line of the 30-point font, so dark pixels
            // there show the text wrapped.
            AssertDark("M5.bmp", 600, 450);
        }

        [Fact]
        public void RetriesReachThePrinter()
        {
            Assert.True(printer.RetryRetransfer());
            printer.RetryNGCard();
            Assert.Equal("OK", printer.getReturnString());
            // The two retries must reach the log in call order.
            Assert.EndsWith("retransfer\nngcard\n", Log);
        }
    }
}

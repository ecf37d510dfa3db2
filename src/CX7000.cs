/*
 * Drives a card printer through native calls and sends text over a serial port. Every public
 * operation funnels through Run, which records "OK", "Error n" or an exception message in
 * returnString. Print renders a white 1012x638 bitmap through a drawing callback, writes the
 * serial text, saves the bitmap as a BMP in the temp folder and passes that path to CX_PrintCard.
 * The RF* methods need InitValue first, or the serial write throws and Run records the message.
 * Card text needs SetPrintText first, and every native call gets the handle stored by _setHWND,
 * which is 0 until set.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace CX7000ClassLibrary
{
    public class CX7000 : iCX7000
    {
        [DllImport("CX7000")]
        static extern int CX_PrintCard(int hWnd, string fileName);

        [DllImport("CX7000")]
        static extern int CX_RetryRetransfer(int hWnd);

        [DllImport("CX7000")]
        static extern int CX_RetryNGCard(int hWnd);

        SerialPort rfPort;
        string returnString = "";
        int hWnd;
        Rectangle picBox;
        Point[] textPos;
        Font[] textFont;

        /// <summary>
        /// Maps a zero result to "OK", any other code n to "Error n", and a thrown exception to its
        /// message, then returns true only when the status is "OK".
        /// </summary>
        bool Run(Func<int> cmd)
        {
            try
            {
                int code = cmd();
                returnString = code == 0 ? "OK" : "Error " + code;
            }
            catch (Exception ex)
            {
                returnString = ex.Message;
            }
            return returnString == "OK";
        }

        public void serialPortini(string _rfport)
        {
            Run(() =>
            {
                // The baud rate comes from section RF, key BaudRate of CX7000.ini in the
                // application base directory, defaulting to 9600; an open failure only shows up in
                // returnString.
                rfPort = new SerialPort(_rfport, IniControl.ReadInteger(AppDomain.CurrentDomain.BaseDirectory + "CX7000.ini", "RF", "BaudRate", 9600));
                rfPort.Open();
                return 0;
            });
        }

        /// <summary>
        /// Unlike RetryNGCard this reports success directly; both also leave their status in
        /// returnString.
        /// </summary>
        public bool RetryRetransfer()
        {
            return Run(() => CX_RetryRetransfer(hWnd));
        }

        public void RetryNGCard()
        {
            Run(() => CX_RetryNGCard(hWnd));
        }

        public string getReturnString()
        {
            return returnString;
        }

        public void _setHWND(int ihWnd)
        {
            hWnd = ihWnd;
        }

        public int _getHWND()
        {
            return hWnd;
        }

        public void InitValue(string rf_port)
        {
            serialPortini(rf_port);
        }

        /// <summary>
        /// A port that was never created or fails to close leaves the exception message in
        /// returnString instead of throwing.
        /// </summary>
        public void ClosePort()
        {
            Run(() =>
            {
                rfPort.Close();
                return 0;
            });
        }

        /// <summary>
        /// Index 0..2 of textPos and textFont belong to texts 1..3; sizes are in points, the Font
        /// default unit. Always returns true.
        /// </summary>
        public bool SetPrintText(int _picX, int _picY, int _picW, int _picH, int _T1x, int _T1y, string _T1font, int _T1fontsize, int _T2x, int _T2y, string _T2font, int _T2fontsize, int _T3x, int _T3y, string _T3font, int _T3fontsize)
        {
            picBox = new Rectangle(_picX, _picY, _picW, _picH);
            textPos = new[] { new Point(_T1x, _T1y), new Point(_T2x, _T2y), new Point(_T3x, _T3y) };
            textFont = new[] { new Font(_T1font, _T1fontsize), new Font(_T2font, _T2fontsize), new Font(_T3font, _T3fontsize) };
            return true;
        }

        /// <summary>
        /// Drawing runs before the serial write and the save, so a drawing failure such as an
        /// unreadable image throws inside Run and nothing reaches the port or the printer. For
        /// "M1.bmp" the saved path is the temp folder plus "M1.bmp". Returns the status string, not
        /// a bool.
        /// </summary>
        string Print(string fileName, string wb_Text, Action<Graphics> draw)
        {
            Run(() =>
            {
                using (Bitmap card = new Bitmap(1012, 638))
                using (Graphics g = Graphics.FromImage(card))
                {
                    g.Clear(Color.White);
                    draw(g);
                    // A null text skips the serial port, which is how PrintCmd3 prints without
                    // touching it.
                    if (wb_Text != null) rfPort.Write(wb_Text);
                    fileName = System.IO.Path.GetTempPath() + fileName;
                    card.Save(fileName, ImageFormat.Bmp);
                    return CX_PrintCard(hWnd, fileName);
                }
            });
            return returnString;
        }

        /// <summary>
        /// The background is stretched over the whole card and the photo scaled into picBox;
        /// exactly three texts are drawn, so SetPrintText must have filled the arrays.
        /// </summary>
        void DrawCard(Graphics g, Image _backImg, Image _memImg, params string[] texts)
        {
            g.DrawImage(_backImg, 0, 0, 1012, 638);
            g.DrawImage(_memImg, picBox);
            for (int i = 0; i < 3; i++)
                g.DrawString(texts[i], textFont[i], Brushes.Black, textPos[i]);
        }

        /// <summary>
        /// The images are loaded from paths and disposed right after the base card is drawn, before
        /// the extra callback runs; the output is named after _MemNo, e.g. "M4" gives M4.bmp.
        /// </summary>
        string PrintFiles(string _backImg, string _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string wb_Text, string _MemNo, Action<Graphics> draw)
        {
            return Print(_MemNo + ".bmp", wb_Text, g =>
            {
                using (Image back = Image.FromFile(_backImg))
                using (Image mem = Image.FromFile(_memImg))
                    DrawCard(g, back, mem, _PrintText1, _PrintText2, _PrintText3);
                draw(g);
            });
        }

        /// <summary>
        /// The caller owns both images. The status is not returned, only kept for getReturnString.
        /// </summary>
        public void PrintCmd(Image _backImg, Image _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string wb_Text)
        {
            Print("CX7000.bmp", wb_Text, g => DrawCard(g, _backImg, _memImg, _PrintText1, _PrintText2, _PrintText3));
        }

        public string PrintCmd2(string _backImg, string _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string wb_Text, string _MemNo)
        {
            return PrintFiles(_backImg, _memImg, _PrintText1, _PrintText2, _PrintText3, wb_Text, _MemNo, g => { });
        }

        /// <summary>
        /// Draws only the barcode text on a blank white card, without background, photo or serial
        /// text.
        /// </summary>
        public string PrintCmd3(int _barX, int _barY, string _barfont, int _barfontsize, string _barText)
        {
            return Print("CX7000.bmp", null, g => g.DrawString(_barText, new Font(_barfont, _barfontsize), Brushes.Black, _barX, _barY));
        }

        public string PrintCmd4(string _backImg, string _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string _PrintText4, string wb_Text, string _MemNo, int _T4x, int _T4y, string _T4font, int _T4fontsize)
        {
            return PrintFiles(_backImg, _memImg, _PrintText1, _PrintText2, _PrintText3, wb_Text, _MemNo, g => g.DrawString(_PrintText4, new Font(_T4font, _T4fontsize), Brushes.Black, _T4x, _T4y));
        }

        /// <summary>
        /// The fourth text reuses the third line's font and wraps inside the given rectangle.
        /// </summary>
        public string PrintCmd5(string _backImg, string _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string _PrintText4, string wb_Text, string _MemNo, int _T4x, int _T4y, int _T4W, int _T4H)
        {
            return PrintFiles(_backImg, _memImg, _PrintText1, _PrintText2, _PrintText3, wb_Text, _MemNo, g => g.DrawString(_PrintText4, textFont[2], Brushes.Black, new RectangleF(_T4x, _T4y, _T4W, _T4H)));
        }
    }
}

/*
 * Declares the contract for a printer-control class: serial-port setup and closing, window-handle
 * get and set, retry calls, text layout and five print-command variants.
 */
using System.Windows.Forms;
using System.IO.Ports;
using System.Drawing;

namespace CX7000ClassLibrary
{
    public interface iCX7000
    {
        void serialPortini(string _rfport);
        bool RetryRetransfer();
        void RetryNGCard();
        string getReturnString();
        void _setHWND(int ihWnd);
        int _getHWND();
        void InitValue(string rf_port);
        void ClosePort();
        /// <summary>
        /// The arguments are a picture rectangle, then a position, font name and font size for each
        /// of three text lines.
        /// </summary>
        bool SetPrintText(int _picX, int _picY, int _picW, int _picH, int _T1x, int _T1y, string _T1font, int _T1fontsize, int _T2x, int _T2y, string _T2font, int _T2fontsize, int _T3x, int _T3y, string _T3font, int _T3fontsize);
        /// <summary>
        /// Only this variant takes Image objects and returns nothing; PrintCmd2, PrintCmd4 and
        /// PrintCmd5 take images as strings, and they and PrintCmd3 return a string.
        /// </summary>
        void PrintCmd(Image _backImg, Image _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string wb_Text);
        string PrintCmd2(string _backImg, string _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string wb_Text, string _MemNo);
        string PrintCmd3(int _barX, int _barY, string _barfont, int _barfontsize, string _barText);
        /// <summary>
        /// Adds a fourth text line with its own position, font and size, whereas PrintCmd5 gives
        /// that line a width and height instead.
        /// </summary>
        string PrintCmd4(string _backImg, string _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string _PrintText4, string wb_Text, string _MemNo, int _T4x, int _T4y, string _T4font, int _T4fontsize);
        string PrintCmd5(string _backImg, string _memImg, string _PrintText1, string _PrintText2, string _PrintText3, string _PrintText4, string wb_Text, string _MemNo,
                                        int _T4x, int _T4y, int _T4W, int _T4H);
    }
}

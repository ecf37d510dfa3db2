/*
 * Opens the serial port named by the first argument, sets the photo and three-text layout, prints
 * a card from image paths and then a barcode card, and closes the port, printing each status
 * string.
 */
using System;

namespace CX7000ClassLibrary
{
    class Program
    {
        static void Main(string[] args)
        {
            iCX7000 printer = new CX7000();
            printer.InitValue(args[0]);
            Console.WriteLine(printer.getReturnString());
            printer.SetPrintText(40, 120, 300, 400, 380, 140, "Sans", 28, 380, 220, "Sans", 24, 380, 300, "Sans", 24);
            // args[1] is the background path, args[2] the photo, args[4] the first text; args[3]
            // serves as second text, serial text and output file name.
            Console.WriteLine(printer.PrintCmd2(args[1], args[2], args[4], args[3], DateTime.Today.ToString("yyyy-MM-dd"), args[3], args[3]));
            Console.WriteLine(printer.PrintCmd3(380, 420, "Free 3 of 9", 36, "*" + args[3] + "*"));
            printer.ClosePort();
            Console.WriteLine(printer.getReturnString());
        }
    }
}

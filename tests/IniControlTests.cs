using System.IO;
using Xunit;

namespace CX7000ClassLibrary
{
    public class IniControlTests
    {
        [Fact]
        public void ReadIntegerReadsInt32AndFallsBackToDefault()
        {
            string ini = Path.GetFullPath("test.ini");
            File.WriteAllText(ini, "[RF]\r\nBaudRate=115200\r\nBad=abc\r\n");
            Assert.Equal(115200, IniControl.ReadInteger(ini, "rf", "baudrate", 9600));
            Assert.Equal(9600, IniControl.ReadInteger(ini, "RF", "Missing", 9600));
            Assert.Equal(9600, IniControl.ReadInteger(ini, "RF", "Bad", 9600));
        }
    }
}

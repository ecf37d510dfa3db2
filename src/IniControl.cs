/*
 * Reads and writes Windows INI values through the kernel32 private-profile functions, and converts
 * the raw text to int, bool or string with fallbacks. Each reader passes the sentinel "error" as
 * the API default, reads into a 255-character buffer, and then compares the result with that
 * sentinel to detect a missing key or section.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace CX7000ClassLibrary
{
    /// <summary>
    /// All members are static and no state is kept between calls.
    /// </summary>
    class IniControl
    {
        [DllImport("kernel32")]
        public static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        [DllImport("kernel32")]
        public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);

        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        /// <summary>
        /// 讀取INI檔案
        /// </summary>
        /// <param name="fileName">檔案路徑</param>
        /// <param name="IpAppName">節點名稱</param>
        /// <param name="IpKeyName">鍵值</param>
        /// <param name="Default">預設值</param>
        /// <returns>回傳數值</returns>
        public static int ReadInteger(string fileName, string IpAppName, string IpKeyName, int Default)
        {            
            try
            {
                // The API copies at most 254 characters plus the terminator into this buffer, so
                // longer values come back truncated.
                StringBuilder temp = new StringBuilder(255);
                GetPrivateProfileString(IpAppName, IpKeyName, "error", temp, 255, fileName);
                // A value that isn't an Int32, such as "abc", throws, and the catch returns Default.
                if (temp.ToString() == "error") return Default;
                else return (Convert.ToInt32(temp.ToString()));
            }
            catch
            {
                return Default;
            }
        }

        /// <summary>
        /// 讀取INI檔案
        /// </summary>
        /// <param name="fileName">檔案路徑</param>
        /// <param name="IpAppName">節點名稱</param>
        /// <param name="IpKeyName">鍵值</param>
        /// <returns>回傳 True/False</returns>
        public static bool ReadBool(string fileName, string IpAppName, string IpKeyName)
        {
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(IpAppName, IpKeyName, "error", temp, 255, fileName);
            // The match is exact and case-sensitive, so "true", "yes" or a missing key all return
            // false; a missing key yields "error" here.
            if (temp.ToString() == "True" || temp.ToString() == "1") return (true);
            else return (false);
        }

        /// <summary>
        /// 讀取INI檔案
        /// </summary>
        /// <param name="fileName">檔案路徑</param>
        /// <param name="IpAppName">節點名稱</param>
        /// <param name="IpKeyName">鍵值</param>
        /// <param name="Default">預設值</param>
        /// <returns>回傳字串</returns>        
        public static string ReadString(string fileName, string IpAppName, string IpKeyName, string Default)
        {
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(IpAppName, IpKeyName, "error", temp, 255, fileName);
            // A key whose stored value is literally "error" is treated as missing and also returns
            // Default.
            if (temp.ToString() == "error") return Default;
            else return temp.ToString();
        }

        public static string getIni(string fileName, string IpAppName, string IpKeyName)
        {
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(IpAppName, IpKeyName, "error", temp, 255, fileName);
            // Unlike the other readers, no fallback is applied, so a missing key returns the
            // sentinel string "error" itself.
            return (temp.ToString());
        }
        /// <summary>
        /// 寫入INI檔
        /// </summary>
        /// <param name="fileName">檔案路徑</param>
        /// <param name="IpAppName">節點名稱</param>
        /// <param name="IpKeyName">鍵值</param>
        /// <param name="IpValue">寫入值</param>
        /// <returns>回傳 True/False</returns>
        public static bool setIni(string fileName, string IpAppName, string IpKeyName, string IpValue)
        {
            // Returns the API's success flag; under the Win32 contract a null key removes the
            // whole section and a null value removes the key.
            return WritePrivateProfileString(IpAppName, IpKeyName, IpValue, fileName);
        }

        /// <summary>
        /// 寫入INI檔
        /// </summary>
        /// <param name="filePath">檔案路徑</param>
        /// <param name="fileName">檔案名稱</param>
        /// <param name="IpAppName">節點名稱</param>
        /// <param name="IpKeyName">鍵值</param>
        /// <param name="IpValue">寫入值</param>
        /// <returns>回傳 True/False</returns>
        public static bool setIni(string filePath, string fileName, string IpAppName, string IpKeyName, string IpValue)
        {
            // Plain concatenation adds no separator, so filePath must end with one: "C:\cfg\" +
            // "a.ini" gives "C:\cfg\a.ini", while "C:\cfg" gives "C:\cfga.ini".
            string _fileName = filePath + fileName;
            return WritePrivateProfileString(IpAppName, IpKeyName, IpValue, _fileName);
        }
    }
}

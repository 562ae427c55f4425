/*
 * Wraps the Windows kernel32 INI-file calls: two reads of a single key, one write, and a managed
 * helper that copies a whole section into a string.
 */
using System;
using System.Text;

namespace CommonInterfacelib
{
    public class IniProfileFunctions
    {
        [System.Runtime.InteropServices.DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string keyValue, System.Text.StringBuilder retVal,int size, string iniFile);

        [System.Runtime.InteropServices.DllImport("kernel32")]
        public static extern int GetPrivateProfileStringA(string section, string key, string keyValue, byte[] retVal, int size, string iniFile);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool WritePrivateProfileString(string section, string key, string keyValue, string iniFile);


        // Get Multi Lines (with LF)
        public static ulong GetPrivateProfileSection(string lpAppName, out String lpReturnedString, ulong nSize, string lpFileName)
        {
            char[] buffer = new char[nSize];
            uint copied = GetPrivateProfileSectionNative(lpAppName, buffer, (uint)nSize, lpFileName);
            // The native call returns the count of characters copied without the final terminator,
            // so the string keeps the null characters between key=value entries; a buffer that is
            // too small gives nSize minus two and a cut-off section.
            lpReturnedString = new string(buffer, 0, (int)copied);
            return copied;
        }

        /// <summary>
        /// CharSet.Unicode binds the wide entry point, so the char buffer is filled with UTF-16
        /// text.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSection", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern uint GetPrivateProfileSectionNative(string lpAppName, char[] lpReturnedString, uint nSize, string lpFileName);

    }
}

/*
 * Declares the User32 calls used to find a window by title and send it WM_COPYDATA, plus the
 * struct that carries the string payload.
 */
using System;
using System.Runtime.InteropServices;

namespace PELLELIX
{
    public partial class Form1
    {
        public class NativeMethods
        {
            public const int WM_COPYDATA = 0x004A;

            [DllImport("User32.dll", CharSet = CharSet.Ansi)]
            public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            [DllImport("User32.dll", CharSet = CharSet.Ansi)]
            public static extern Boolean IsWindow(IntPtr hWnd);

            /// <summary>
            /// Fields follow the native COPYDATASTRUCT order: an identifier, the byte count, then
            /// the data pointer.
            /// </summary>
            public struct CopyDataStruct
            {
                public string ID;
                public Int32 iLength;
                public string sData;
            }

            [DllImport("User32.Dll", CharSet = CharSet.Ansi)]
            public static extern int SendMessage(IntPtr hWnd, Int32 Msg, Int32 wParam, ref CopyDataStruct lParam);

        }
    }
}

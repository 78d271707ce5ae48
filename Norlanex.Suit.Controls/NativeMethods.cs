using System;
using System.Runtime.InteropServices;

namespace Norlanex.Suit.Controls
{
    /// <summary>
    /// Win32 message constants and helpers used by the skinned windows.
    /// </summary>
    public static class NativeMethods
    {
        public const int WM_NCHITTEST = 0x0084;

        public const int HTCLIENT = 1;
        public const int HTCAPTION = 2;
        public const int HTSYSMENU = 3;
        public const int HTLEFT = 10;
        public const int HTRIGHT = 11;
        public const int HTTOP = 12;
        public const int HTTOPLEFT = 13;
        public const int HTTOPRIGHT = 14;
        public const int HTBOTTOM = 15;
        public const int HTBOTTOMLEFT = 16;
        public const int HTBOTTOMRIGHT = 17;

        /// <summary>Low word of a message parameter, signed (screen x).</summary>
        public static int LOWORD(int value)
        {
            return (short)(value & 0xFFFF);
        }

        /// <summary>High word of a message parameter, signed (screen y).</summary>
        public static int HIWORD(int value)
        {
            return (short)((value >> 16) & 0xFFFF);
        }

        /// <summary>Packs two words into a message parameter.</summary>
        internal static int MAKELONG(int low, int high)
        {
            return (high << 16) | (low & 0xFFFF);
        }

        internal const int EM_SETPARAFORMAT = 0x0447;
        internal const int SCF_SELECTION = 1;
        internal const uint PFM_LINESPACING = 0x100;

        [StructLayout(LayoutKind.Sequential)]
        internal struct PARAFORMAT2
        {
            public int cbSize;
            public uint dwMask;
            public short wNumbering;
            public short wReserved;
            public int dxStartIndent;
            public int dxRightIndent;
            public int dxOffset;
            public short wAlignment;
            public short cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public int[] rgxTabs;
            public int dySpaceBefore;
            public int dySpaceAfter;
            public int dyLineSpacing;
            public short sStyle;
            public byte bLineSpacingRule;
            public byte bOutlineLevel;
            public short wShadingWeight;
            public short wShadingStyle;
            public short wNumberingStart;
            public short wNumberingStyle;
            public short wNumberingTab;
            public short wBorderSpace;
            public short wBorderWidth;
            public short wBorders;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref PARAFORMAT2 lParam);

        /// <summary>True where the Win32 API behind the messages above exists.</summary>
        internal static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }
    }
}

/*
 * Reads system-wide memory figures through the Win32 GlobalMemoryStatusEx call and turns them into
 * a commit limit and a committed total in bytes. Both public methods go through one helper that
 * fills the struct and throws when the call fails.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Agilent.SA.WindowsAPI
{
    /// <summary>
    /// System-wide commit figures from the Windows API.
    /// </summary>
    public static class WinNtDll
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct MEMORYSTATUSEX
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public ulong ullTotalPhys;
            public ulong ullAvailPhys;
            public ulong ullTotalPageFile;
            public ulong ullAvailPageFile;
            public ulong ullTotalVirtual;
            public ulong ullAvailVirtual;
            public ulong ullAvailExtendedVirtual;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX buffer);

        private static MEMORYSTATUSEX GetMemoryStatus()
        {
            MEMORYSTATUSEX status = new MEMORYSTATUSEX();
            // The call requires dwLength to hold the struct's size before it runs; the size comes
            // from the marshalled layout rather than a fixed number.
            status.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
            if (!GlobalMemoryStatusEx(ref status))
            {
                // A Win32Exception built without arguments takes the last Win32 error, which
                // SetLastError on the import keeps.
                throw new Win32Exception();
            }
            return status;
        }

        /// <summary>
        /// Physical memory plus paging files: the most that can be committed.
        /// </summary>
        public static long GetTotalCommitLimitBytes()
        {
            return (long)GetMemoryStatus().ullTotalPageFile;
        }

        public static long GetTotalCommittedBytes()
        {
            MEMORYSTATUSEX status = GetMemoryStatus();
            // Committed bytes are the limit minus what is still available; with 16 GB total and 6
            // GB available this gives 10 GB.
            return (long)(status.ullTotalPageFile - status.ullAvailPageFile);
        }
    }
}

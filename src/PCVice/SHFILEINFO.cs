/*
 * Shell file-information record for native calls; display and type names marshal as inline fixed
 * buffers of 260 and 80 characters.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public struct SHFILEINFO
{
    public IntPtr hIcon;
    public int iIcon;
    public uint dwAttributes;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    public string szDisplayName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
    public string szTypeName;
}

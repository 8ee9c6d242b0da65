/*
 * Hotkey modifiers as bit flags; Control | Shift combines to 6.
 */
using System;
using System.Windows.Forms;

namespace HotKey
{
    [Flags]
    public enum ModifierKeys : uint
    {
        Alt = 1
      , Control = 2
      , Shift = 4
      , Win = 8
    }
}

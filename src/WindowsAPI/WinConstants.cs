namespace Agilent.SA.WindowsAPI
{
    /// <summary>
    /// Provides Windows message constants.
    /// </summary>
    /// <remarks>
    /// These are Windows API constants. Please do not change their values.
    /// If you need further API constants, please add them to this file.
    /// </remarks>
    public class WinConstants
    {
        #region Windows Messages

        /// <summary>
        /// Windows Message for close operation.
        /// </summary>
        public const int WM_CLOSE = 0x0010;

        /// <summary>
        /// Windows message for paint operation
        /// </summary>
        public const int WM_PAINT = 0x000f;

        /// <summary>
        /// Windows Message for horizontal scroll operation.
        /// </summary>
        public const int WM_SCROLL = 0x0114;

        /// <summary>
        /// Windows Message for vertical scroll operation.
        /// </summary>
        public const int WM_VSCROLL = 0x0115;

        /// <summary>
        /// Windows Message for scroll line up, same as SB_LINELEFT.
        /// </summary>
        public const int SB_LINEUP = 0;

        /// <summary>
        /// Windows Message for scroll line left, same as SB_LINEUP.
        /// </summary>
        public const int SB_LINELEFT = 0;

        /// <summary>
        /// Windows Message for scroll line down, same as SB_LINERIGHT.
        /// </summary>
        public const int SB_LINEDOWN = 1;

        /// <summary>
        /// Windows Message for scroll line right, same as SB_LINEDOWN.
        /// </summary>
        public const int SB_LINERIGHT = 1;

        /// <summary>
        ///  Windows Message for scroll page up, same as SB_PAGELEFT.
        /// </summary>
        public const int SB_PAGEUP = 2;

        /// <summary>
        ///  Windows Message for scroll page left, same as SB_PAGEUP.
        /// </summary>
        public const int SB_PAGELEFT = 2;

        /// <summary>
        /// Windows Message for scroll page down, same as SB_PAGERIGTH.
        /// </summary>
        public const int SB_PAGEDOWN = 3;

        /// <summary>
        /// Windows Message for scroll page right, same as SB_PAGEDOWN.
        /// </summary>
        public const int SB_PAGERIGTH = 3;

        /// <summary>
        /// Windows Message for scroll current position to top, same as SB_LEFT.
        /// </summary>
        public const int SB_PAGETOP = 6;

        /// <summary>
        /// Windows Message for scroll current position to left, same as SB_PAGETOP.
        /// </summary>
        public const int SB_LEFT = 6;

        /// <summary>
        /// Windows Message for scroll current position to bottom, same as SB_RIGHT.
        /// </summary>
        public const int SB_PAGEBOTTOM = 7;

        /// <summary>
        /// Windows Message for scroll current position to right, same as SB_PAGEBOTTOM.
        /// </summary>
        public const int SB_RIGHT = 7;

        /// <summary>
        /// Windows Message for scrolling action ends.
        /// </summary>
        public const int SB_ENDSCROLL = 8;

        /// <summary>
        /// Windows Message for paint operation
        /// </summary>
        public const int SRCCOPY = 0x00CC0020;

        /// <summary>
        /// Windows Message for getting screen width.
        /// </summary>
        public const int SM_CXSCREEN = 0;

        /// <summary>
        /// Windows Message for getting screen height.
        /// </summary>
        public const int SM_CYSCREEN = 1;

        #region Window Messages
        /// <summary>
        /// Windows Message for general command operation.
        /// </summary>
        public const int WM_COMMAND = 273;

        /// <summary>
        /// Windows Message for system command operation.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x112;

        /// <summary>
        /// Windows Message for restore operation.
        /// </summary>
        public const int SC_RESTORE = 0xF120;

        /// <summary>
        /// Windows Message for closing operation.
        /// </summary>
        public const int SC_CLOSE = 0xF060;

        /// <summary>
        /// Windows Message for maximize operation.
        /// </summary>
        public const int SC_MAXIMIZE = 0xF030;

        /// <summary>
        /// Windows Message for minimum operation.
        /// </summary>
        public const int SC_MINIMIZE = 0xF020;

        /// <summary>
        /// Windows Message for setting style of window.
        /// </summary>
        public const int GWL_STYLE = -16;

        /// <summary>
        /// Windows Message for setting extended style of window.
        /// </summary>
        public const int GWL_EXSTYLE = -20;

        /// <summary>
        /// Windows message for key first event.
        /// </summary>
        public const int WM_KEYFIRST = 256;

        /// <summary>
        /// Windows message for key down event.
        /// </summary>
        public const int WM_KEYDOWN = 256;

        /// <summary>
        /// Windows message for key up event.
        /// </summary>
        public const int WM_KEYUP = 257;

        /// <summary>
        /// Windows message for key last event.
        /// </summary>
        public const int WM_KEYLAST = 265;

        /// <summary>
        /// Windows message for mouse first event.
        /// </summary>
        public const int WM_MOUSEFIRST = 512;

        /// <summary>
        /// Windows message for left button down event.
        /// </summary>
        public const int WM_LBUTTONDOWN = 513;

        /// <summary>
        /// Windows message for left button up event.
        /// </summary>
        public const int WM_LBUTTONUP = 514;

        /// <summary>
        /// Windows message for left button double click event.
        /// </summary>
        public const int WM_LBUTTONDBLCLK = 515;

        /// <summary>
        /// Windows message for mouse last event.
        /// </summary>
        public const int WM_MOUSELAST = 525;
        #endregion

        #region Peek Message Flags

        /// <summary>
        /// Windows Message for not remove to message
        /// </summary>
        public const int PM_NOREMOVE = 0;

        /// <summary>
        /// Windows Message for remove the message
        /// </summary>
        public const int PM_REMOVE = 1;
        #endregion

        #region show window flags

        /// <summary>
        /// Windows Message for hide window
        /// </summary>
        public const int SW_HIDE = 0;

        /// <summary>
        /// Windows Message for display window
        /// activates and displays a window.If the window is minimized 
        /// or maximized, the system restores it to its original size and 
        /// position. An application should specify this flag when displaying
        /// the window for the first time.
        /// </summary>
        public const int SW_SHOWNORMAL = 1;

        /// <summary>
        /// Windows Message for minimizes the window and activates the top-level window in the system's list.
        /// </summary>
        public const int SW_SHOWMINIMIZED = 2;

        /// <summary>
        /// Windows Message for maximizes the specified window.
        /// </summary>
        public const int SW_SHOWMAXIMIZED = 3;

        /// <summary>
        /// Windows Message for displays a window in its most recent size
        /// and position. The active window remains active.
        /// </summary>
        public const int SW_SHOWNOACTIVATE = 4;

        /// <summary>
        /// Windows Message for activates and displays the window. If the window is
        /// minimized or maximized, the system restores it to its original
        /// size and position.
        /// </summary>
        public const int SW_RESTORE = 9;

        /// <summary>
        /// Windows Message for sets the show state based on the SW_* value
        /// specified in the STARTUPINFO structure passed 
        /// to the CreateProcess function by the program that started
        /// the application.
        /// </summary>
        public const int SW_SHOWDEFAULT = 10;

        /// <summary>
        /// Windows Message for appearing the window over all others
        /// </summary>
        public const int HWND_TOPMOST = -1;

        /// <summary>
        /// Windows Message for unappearing the window over all others
        /// </summary>
        public const int HWND_NOTOPMOST = -2;

        /// <summary>
        /// Windows Message for placing the window at the bottom of the Z order. 
        /// If the hWnd parameter identifies a topmost window, the window loses 
        /// its topmost status and is placed at the bottom of all other windows.
        /// </summary>
        public const int HWND_BOTTOM = 0x1;

        /// <summary>
        /// Windows Message for retains the current size of hwnd
        /// </summary>
        public const uint SWP_NOSIZE = 0x0001;

        /// <summary>
        /// Windows Message for retains the current position of hwnd
        /// </summary>
        public const uint SWP_NOMOVE = 0x0002;

        /// <summary>
        /// Windows Message for SetWindowPosition from this flag is useful for hiding and showing
        /// application program windows
        /// </summary>
        public const uint SWP_SHOWWINDOW = 0x0040;

        /// <summary>
        /// Windows Message for activating window: SetWindowPos activates unless SWP_NOACTIVATE
        /// (0x0010) is given, so this flag sets no bit
        /// </summary>
        public const uint SWP_ACTIVATE = 0x0000;

        /// <summary>
        /// Parameters of FlashWindowEx function:   
        /// Stop flashing. The system restores the window to its original state. 
        /// </summary>
        public const int FLASHW_STOP = 0;

        /// <summary>
        /// Parameters of FlashWindowEx function: 
        /// Flash the window caption.         
        /// </summary>
        public const int FLASHW_CAPTION = 0x00000001;

        /// <summary>
        /// Parameters of FlashWindowEx function:
        /// Flash the taskbar button.   
        /// </summary>
        public const int FLASHW_TRAY = 0x00000002;

        /// <summary>
        /// Parameters of FlashWindowEx function:
        /// Flash both the window caption and taskbar button.   
        /// This is equivalent to setting the FLASHW_CAPTION | FLASHW_TRAY flags.
        /// </summary>
        public const int FLASHW_ALL = FLASHW_CAPTION | FLASHW_TRAY;

        /// <summary>
        /// Parameters of FlashWindowEx function:
        /// Flash continuously, until the FLASHW_STOP flag is set.
        /// </summary>
        public const int FLASHW_TIMER = 0x00000004;

        /// <summary>
        /// Parameters of FlashWindowEx function:
        /// Flash continuously until the window comes to the foreground.
        /// </summary>
        public const int FLASHW_TIMERNOFG = 0x0000000C;

        /// <summary>
        /// Windows message for w32 api USER32.DLL.
        /// </summary>
        public const int WM_USER = 0x0400;

        /// <summary>
        /// Windows message for w32 api USER32.DLL.
        /// </summary>
        public const int EM_FORMATRANGE = (WM_USER + 57);
        #endregion

        #region SendKeyEven

        /// <summary>
        /// Windows Message for press keyborad key down.
        /// </summary>
        public const int KEYEVENTF_KEYDOWN = 0x0000;

        /// <summary>
        /// Windows Message for press keyborad key one times once a key when 
        /// pressed and released.
        /// </summary>
        public const int KEYEVENTF_KEYPRESS = 0x0001;

        /// <summary>
        /// Windows Message for release a exist keyborad key.
        /// </summary>
        public const int KEYEVENTF_KEYUP = 0x0002;

        /// <summary>
        /// Windows Message for not using after pressed key.
        /// </summary>
        public const int KEYEVENTF_SILENT = 0x0004;
        #endregion

        #region SendKeyboardEvent

        /// <summary>
        /// Warning: Do not try to send VK_MENU keyboard events from
        /// a non-interactive window station, such as the Service Control Manager,
        /// unless you know what you are doing. Doing so can produce undesirable
        /// results that include, but not limited to, hanging the computer or breaking 
        /// the command line.
        /// </summary>
        public const int VK_MENU = 0x12;

        /// <summary>
        /// Windows message for shift key.
        /// </summary>
        public const int VK_SHIFT = 0x10;

        /// <summary>
        /// Windows message for Ctrl key.
        /// </summary>
        public const int VK_CONTROL = 0x11;

        //windows virtual key symbol define

        /// <summary>
        /// windows message for keyboard key
        /// power off key.
        /// </summary>
        public const int VK_OFF = 0xDF;

        /// <summary>
        /// Windows message for keypad 7.
        /// </summary>
        public const int VK_NUMPAD7 = 0x67;

        /// <summary>
        /// Windows message for Back key.
        /// </summary>
        public const int VK_BACK = 0x8;

        /// <summary>
        /// Windows message for keypad 8.
        /// </summary>
        public const int VK_NUMPAD8 = 0x68;

        /// <summary>
        /// Windows message for Tab key.
        /// </summary>
        public const int VK_TAB = 0x9;

        /// <summary>
        /// Windows message for keypad 9.
        /// </summary>
        public const int VK_NUMPAD9 = 0x69;

        /// <summary>
        /// Windows message for Return key.
        /// </summary>
        public const int VK_RETURN = 0xD;

        /// <summary>
        /// Windows message for keypad *.
        /// </summary>
        public const int VK_MULTIPLY = 0x6A;

        /// <summary>
        /// Windows message for keypad +.
        /// </summary>
        public const int VK_ADD = 0x6B;

        /// <summary>
        /// Windows message for separator key.
        /// </summary>
        public const int VK_SEPARATOR = 0x6C;

        /// <summary>
        /// Windows message for keypad -.
        /// </summary>
        public const int VK_SUBTRACT = 0x6D;

        /// <summary>
        /// Windows message for Pause key.
        /// </summary>
        public const int VK_PAUSE = 0x13;

        /// <summary>
        /// Windows message for keypad _.
        /// </summary>
        public const int VK_DECIMAL = 0x6E;

        /// <summary>
        /// Windows message for Caps lock key.
        /// </summary>
        public const int VK_CAPITAL = 0x14;

        /// <summary>
        /// Windows message for keypad /.
        /// </summary>
        public const int VK_DIVIDE = 0x6F;

        /// <summary>
        /// Windows message for Esc key.
        /// </summary>
        public const int VK_ESCAPE = 0x1B;

        /// <summary>
        /// Windows message for F1 key.
        /// </summary>
        public const int VK_F1 = 0x70;

        /// <summary>
        /// Windows message for Space key.
        /// </summary>
        public const int VK_SPACE = 0x20;

        /// <summary>
        /// Windows message for F2 key.
        /// </summary>
        public const int VK_F2 = 0x71;

        /// <summary>
        /// Windows message for End key.
        /// </summary>
        public const int VK_END = 0x23;

        /// <summary>
        /// Windows message for F3 key.
        /// </summary>
        public const int VK_F3 = 0x72;

        /// <summary>
        /// Windows message for Home key.
        /// </summary>
        public const int VK_HOME = 0x24;

        /// <summary>
        /// Windows message for F4 key.
        /// </summary>
        public const int VK_F4 = 0x73;

        /// <summary>
        /// Windows message for Left key.
        /// </summary>
        public const int VK_LEFT = 0x25;

        /// <summary>
        /// Windows message for F5 key.
        /// </summary>
        public const int VK_F5 = 0x74;

        /// <summary>
        /// Windows message for Up key
        /// </summary>
        public const int VK_UP = 0x26;

        /// <summary>
        /// Windows message for F6 key
        /// </summary>
        public const int VK_F6 = 0x75;

        /// <summary>
        /// Windows message for right key
        /// </summary>
        public const int VK_RIGHT = 0x27;

        /// <summary>
        /// Windows message for F7 key
        /// </summary>
        public const int VK_F7 = 0x76;

        /// <summary>
        /// Windows message for down key
        /// </summary>
        public const int VK_DOWN = 0x28;

        /// <summary>
        /// Windows message for F8 key
        /// </summary>
        public const int VK_F8 = 0x77;

        /// <summary>
        /// Windows message for print key
        /// </summary>
        public const int VK_PRINT = 0x2A;

        /// <summary>
        /// Windows message for f9 key
        /// </summary>
        public const int VK_F9 = 0x78;

        /// <summary>
        /// Windows message for print screen key
        /// </summary>
        public const int VK_SNAPSHOT = 0x2C;

        /// <summary>
        /// Windows message for F10 key
        /// </summary>
        public const int VK_F10 = 0x79;

        /// <summary>
        /// Windows message for insert key
        /// </summary>
        public const int VK_INSERT = 0x2D;

        /// <summary>
        /// Windows message for f11 key
        /// </summary>
        public const int VK_F11 = 0x7A;

        /// <summary>
        /// Windows message for delete key
        /// </summary>
        public const int VK_DELETE = 0x2E;

        /// <summary>
        /// Windows message for F12 key
        /// </summary>
        public const int VK_F12 = 0x7B;

        /// <summary>
        /// Windows message for win key of left
        /// </summary>
        public const int VK_LWIN = 0x5B;

        /// <summary>
        /// Windows message for NumLock key
        /// </summary>
        public const int VK_NUMLOCK = 0x90;

        /// <summary>
        /// Windows message for win key of right
        /// </summary>
        public const int VK_RWIN = 0x5C;

        /// <summary>
        /// Windows message for ScrollLock key
        /// </summary>
        public const int VK_SCROLL = 0x91;

        /// <summary>
        /// windows message for keypad 0
        /// </summary>
        public const int VK_NUMPAD0 = 0x60;

        /// <summary>
        /// Windows message for left shift key
        /// </summary>
        public const int VK_LSHIFT = 0xA0;

        /// <summary>
        /// windows message for keypad 1
        /// </summary>
        public const int VK_NUMPAD1 = 0x61;

        /// <summary>
        /// Windows message for right shift key
        /// </summary>
        public const int VK_RSHIFT = 0xA1;

        /// <summary>
        /// windows message for keypad 2
        /// </summary>
        public const int VK_NUMPAD2 = 0x62;

        /// <summary>
        /// Windows message for left Ctrl key
        /// </summary>
        public const int VK_LCONTROL = 0xA2;

        /// <summary>
        /// windows message for keypad 3
        /// </summary>
        public const int VK_NUMPAD3 = 0x63;

        /// <summary>
        /// Windows message for right Ctrl key
        /// </summary>
        public const int VK_RCONTROL = 0xA3;

        /// <summary>
        /// windows message for keypad 4
        /// </summary>
        public const int VK_NUMPAD4 = 0x64;

        /// <summary>
        /// Windows message for left Alt key
        /// </summary>
        public const int VK_LMENU = 0xA4;

        /// <summary>
        /// windows message for keypad 5
        /// </summary>
        public const int VK_NUMPAD5 = 0x65;

        /// <summary>
        ///  Windows message for right Alt key
        /// </summary>
        public const int VK_RMENU = 0xA5;

        /// <summary>
        /// windows message for keypad 6
        /// </summary>
        public const int VK_NUMPAD6 = 0x66;

        /// <summary>
        /// Windows message for HELP key
        /// </summary>
        public const int VK_HELP = 0x2F;

        /// <summary>
        /// Windows message for volume up key.
        /// </summary>
        public const int VK_VOLUME_UP = 0xAF;

        /// <summary>
        /// Windows message for volume down key.
        /// </summary>
        public const int VK_VOLUME_DOWN = 0xAE;

        /// <summary>
        /// Windows message for volume mute key.
        /// </summary>
        public const int VK_VOLUME_MUTE = 0xAD;

        /// <summary>
        /// Windows message for right shift key.
        /// </summary>
        public const byte SCAN_RSHIFT = 0xB6;

        /// <summary>
        /// Windows message for left shift key.
        /// </summary>
        public const byte SCAN_LSHIFT = 0xAA;

        /// <summary>
        /// Windows message for left Ctrl key.
        /// </summary>
        public const byte SCAN_LCTRL = 0x9D;

        /// <summary>
        /// Windows message for left alt key.
        /// </summary>
        public const byte SCAN_LALT = 0xB8;

        /// <summary>
        /// windows message for tab key.
        /// </summary>
        public const byte SCAN_TAB = 0x8f;

        /// <summary>
        /// Windows message for ESC key.
        /// </summary>
        public const byte SCAN_ESC = 0x81;
        #endregion

        #region change display setting flag
        /// <summary>
        /// Windows message for flag of getting current settings.
        /// </summary>
        public const int ENUM_CURRENT_SETTINGS = -1;

        /// <summary>
        /// Windows message for flag of registering setting.
        /// </summary>
        public const int CDS_UPDATEREGISTRY = 0x00000001;

        /// <summary>
        /// Windows message for flag of testing setting.
        /// </summary>
        public const int CDS_TEST = 0x00000002;

        /// <summary>
        /// Windows message for successful display changed.
        /// </summary>
        public const int DISP_CHANGE_SUCCESSFUL = 0;

        /// <summary>
        /// Windows message for need restart for display changing.
        /// </summary>
        public const int DISP_CHANGE_RESTART = 1;

        /// <summary>
        /// Windows message for defeat display changing.
        /// </summary>
        public const int DISP_CHANGE_FAILED = -1;
        #endregion
        #endregion

        #region Agilent System Application Button style flags
        /// <summary>
        /// Windows message for getting his buttons ideal size
        /// </summary>
        public const int BCM_GETIDEALSIZE = 0x1601;

        /// <summary>
        /// Specify the first message that is related to a Button.
        /// </summary>
        public const int BCM_FIRST = 0x1600;

        /// <summary>
        ///  Windows message for Set the image to be displayed in the button.
        /// </summary>
        public const int BCM_SETIMAGELIST = 0x1602;

        /// <summary>
        /// Windows message for gett the image to be displayed in the button.
        /// </summary>
        public const int BCM_GETIMAGELIST = 0x1603;

        /// <summary>
        /// Windows message for set margins for the text within a Button control
        /// </summary>
        public const int BCM_SETTEXTMARGIN = 0x1604;

        /// <summary>
        /// Windows message for get margins for the text within a Button control
        /// </summary>
        public const int BCM_GETTEXTMARGIN = 0x1605;

        /// <summary>
        /// Windows message for update the dropdown state for a button that has the BS_SPLITBUTTON or BS_DEFSPLITBUTTON style,untested
        /// </summary>
        public const int BCM_SETDROPDOWNSTATE = 0x1606;

        /// <summary>
        /// Windows message for Set the split Button information for a Button.
        /// </summary>
        public const int BCM_SETSPLITINFO = 0x1607;

        /// <summary>
        /// Windows message for Gets information about the split button.
        /// </summary>
        public const int BCM_GETSPLITINFO = 0x1608;

        /// <summary>
        /// Windows message for Set the text that displays as a note with a command link Button.
        /// </summary>
        public const int BCM_SETNOTE = 0x1609;

        /// <summary>
        /// Windows message for Get the text that displays as a note with a command link Button.
        /// </summary>
        public const int BCM_GETNOTE = 0x160A;

        /// <summary>
        /// Windows message for Gets the length of ths text that serves as the 
        /// note for a command link Button.
        /// </summary>
        public const int BCM_GETNOTELENGTH = 0x160B;

        /// <summary>
        /// Windows message for set shield icon
        /// </summary>
        public const int BCM_SETSHIELD = 0x160C;
        #endregion
    }
}

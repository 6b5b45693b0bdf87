namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>
///  <para>The type of hook procedure to be installed. For more information about this parameter, see the Remarks section. This parameter can be one of the following values.</para>
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.106+a37a0b4b70")]
public enum WINDOWS_HOOK_ID
{
    /// <summary>
    ///  <para>Installs a hook procedure that records input messages posted to the system message queue. This hook is useful for recording macros. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/journalrecordproc">JournalRecordProc</see> hook procedure. <c>Windows Me/98/95:  WH_JOURNALRECORD is not supported.</c></para>
    ///  <para>Journaling hooks are not supported in 64-bit Windows.</para>
    /// </summary>
    WH_JOURNALRECORD = 0,
    /// <summary>
    ///  <para>Installs a hook procedure that posts messages previously recorded by a <see href="https://docs.microsoft.com/windows/desktop/WinMsg/wh-journalrecord">WH_JOURNALRECORD</see> hook procedure. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/journalplaybackproc">JournalPlaybackProc</see> hook procedure. <c>Windows Me/98/95:  WH_JOURNALPLAYBACK is not supported.</c></para>
    ///  <para>Journaling hooks are not supported in 64-bit Windows.</para>
    /// </summary>
    WH_JOURNALPLAYBACK = 1,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors keystroke messages. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/keyboardproc">KeyboardProc</see> hook procedure.</para>
    /// </summary>
    WH_KEYBOARD = 2,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors messages posted to a message queue. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/getmsgproc">GetMsgProc</see> hook procedure.</para>
    /// </summary>
    WH_GETMESSAGE = 3,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors messages before the system sends them to the destination window procedure. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/callwndproc">CallWndProc</see> hook procedure.</para>
    /// </summary>
    WH_CALLWNDPROC = 4,
    /// <summary>
    ///  <para>Installs a hook procedure that receives notifications useful to a CBT application. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/cbtproc">CBTProc</see> hook procedure.</para>
    /// </summary>
    WH_CBT = 5,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors messages generated as a result of an input event in a dialog box, message box, menu, or scroll bar. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/sysmsgfilterproc">SysMsgProc</see> hook procedure.</para>
    /// </summary>
    WH_SYSMSGFILTER = 6,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors mouse messages. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/mouseproc">MouseProc</see> hook procedure.</para>
    /// </summary>
    WH_MOUSE = 7,
    /// <summary>
    ///  <para>Installs a hook procedure useful for debugging other hook procedures. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/debugproc">DebugProc</see> hook procedure.</para>
    /// </summary>
    WH_DEBUG = 9,
    /// <summary>
    ///  <para>Installs a hook procedure that will be called when the application's foreground thread is about to become idle. This hook is useful for performing low priority tasks during idle time. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/foregroundidleproc">ForegroundIdleProc</see> hook procedure.</para>
    /// </summary>
    WH_FOREGROUNDIDLE = 11,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors messages after they have been processed by the destination window procedure. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/callwndretproc">CallWndRetProc</see> hook procedure.</para>
    /// </summary>
    WH_CALLWNDPROCRET = 12,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors low-level keyboard input events. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/lowlevelkeyboardproc">LowLevelKeyboardProc</see> hook procedure.</para>
    /// </summary>
    WH_KEYBOARD_LL = 13,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors low-level mouse input events. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/lowlevelmouseproc">LowLevelMouseProc</see> hook procedure.</para>
    /// </summary>
    WH_MOUSE_LL = 14,
    /// <summary>
    ///  <para>Installs a hook procedure that monitors messages generated as a result of an input event in a dialog box, message box, menu, or scroll bar. The hook procedure monitors these messages for all applications in the same desktop as the calling thread. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/msgfilterproc">MessageProc</see> hook procedure.</para>
    /// </summary>
    WH_MSGFILTER = unchecked((int)-1),
    /// <summary>
    ///  <para>Installs a hook procedure that receives notifications useful to shell applications. For more information, see the <see href="https://docs.microsoft.com/windows/desktop/WinMsg/shellproc">ShellProc</see> hook procedure.</para>
    /// </summary>
    WH_SHELL = 10,
}

/*
 * Routes exceptions from audio playback to the user on the UI thread, choosing one of three
 * outcomes. An application-control-policy block gets a fixed message, and a device failure with a
 * recognised HResult gets a message that includes the code in hex; both of these are also logged.
 * Any other exception is wrapped in a feedback view model and passed to the caller's callback.
 * Attach wires this to a player's ExceptionThrown event, and Show can also be called directly.
 */
using YukkuriMovieMaker.ViewModels;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Commons;
using System.Windows;

namespace YukkuriMovieMaker.Player;

/// <summary>
/// 音声再生中の既知の失敗を一般的なエラーダイアログとして扱う。
/// </summary>
internal static class AudioPlaybackFailureDialog
{
    /// <summary>
    /// Only the exception's own HResult is compared, so a matching code held only by an inner
    /// exception is not recognised.
    /// </summary>
    internal static bool IsKnownDeviceFailure(Exception exception)
    {
        return exception.HResult switch
        {
            unchecked((int)0x80010106) or // RPC_E_CHANGED_MODE
                unchecked((int)0x80070005) or // E_ACCESSDENIED
                unchecked((int)0x80070490) or // ERROR_NOT_FOUND
                unchecked((int)0x88890004) or // AUDCLNT_E_DEVICE_INVALIDATED
                unchecked((int)0x88890008) or // AUDCLNT_E_UNSUPPORTED_FORMAT
                unchecked((int)0x8889000A) or // AUDCLNT_E_DEVICE_IN_USE
                unchecked((int)0x8889000F) or // AUDCLNT_E_ENDPOINT_CREATE_FAILED
                unchecked((int)0x88890010) => // AUDCLNT_E_SERVICE_NOT_RUNNING
                true,

            _ => false,
        };
    }

    public static void Attach(TimelineAudioPlayer player, MessageBoxViewModel messageBox, Action<FeedbackViewModel> showFeedback)
    {
        // Each call adds another handler, so attaching the same player twice shows every failure
        // twice.
        player.ExceptionThrown += (_, e) => Show(e.Source, e.Exception, messageBox, showFeedback);
    }

    public static void Show(TimelinePlayerExceptionThrownEventArgs.SourceThread source, Exception exception, MessageBoxViewModel messageBox, Action<FeedbackViewModel> showFeedback)
    {
        InvokeOnUIThread(() =>
        {
            // This check runs first, so an exception that is both policy-blocked and has a listed
            // HResult gets the policy message rather than the audio one.
            if (App.IsBlockedByApplicationControlPolicy(exception))
            {
                Log.Default.Write(string.Format(Texts.PreviewExceptionMessage, source), exception);
                _ = messageBox.Show(Texts.DeviceGuardMessage, Texts.ErrorDialogTitle, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.Cancel);
                return;
            }

            if (IsKnownDeviceFailure(exception))
            {
                Log.Default.Write(string.Format(Texts.PreviewExceptionMessage, source), exception);
                // The X format prints a negative HResult as its two's-complement bits, so
                // 0x88890004 appears as "0x88890004" and not as a signed number.
                _ = messageBox.Show(string.Format(Texts.AudioPlayFailedMessage, $"0x{exception.HResult:X}"), Texts.ErrorDialogTitle, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.Cancel);
                return;
            }

            // The view model is disposed as soon as the lambda returns, so showFeedback must
            // finish using it before it returns.
            using var message = new FeedbackViewModel(exception, Texts.PreviewAudioExceptionMessage);
            showFeedback(message);
        });
    }

    private static void InvokeOnUIThread(Action action)
    {
        // With no current WPF application there is no dispatcher, and the action then runs on the
        // calling thread.
        var dispatcher = System.Windows.Application.Current?.Dispatcher;
        if (dispatcher == null || dispatcher.CheckAccess())
        {
            action();
        }
        else
        {
            // Invoke blocks the calling player thread until the action has completed on the UI
            // thread.
            dispatcher.Invoke(action);
        }
    }
}

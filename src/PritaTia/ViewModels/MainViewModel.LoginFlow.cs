/*
 * Runs the main window's sign-in dialogs: an inactivity prompt and the interactive login loop.
 * PromptOnInactivityAsync acts only when the inactivityPrompted flag is set, the main window is
 * active and the session is unlocked. It then asks the user whether to sign in again and calls
 * either SignInAgainAsync or KeepSessionAlive. LoginFlowAsync keeps reopening a LoginDialog until
 * a login succeeds (true) or the dialog returns something other than a login or unregister request
 * (false). Results from authenticationService are tuples whose Item1 is success and Item2 the
 * error text.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Helpers;
using PritaTia.Services;
using PritaTia.Views;
using MaterialDesignThemes.Wpf;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    private async Task PromptOnInactivityAsync()
    {
        if (!inactivityPrompted || !IsMainWindowActive() || IsSessionLocked)
        {
            return;
        }

        var dialogIdentifier = (string)(StringConverter)336;
        Module1.DecodeXor(ref dialogIdentifier, new object[] { 4564, (char)1236, (char)857, false });
        // If a dialog is already shown on this DialogHost identifier, the prompt is skipped and
        // inactivityPrompted stays set, so a later call can try again.
        if (DialogHost.IsDialogOpen(dialogIdentifier))
        {
            return;
        }

        // Cleared before the first await so that calls arriving while the confirmation is open do
        // not stack a second prompt.
        inactivityPrompted = false;
        // Idle time is measured from apiService.LastSessionActivityUtc. For example, with activity
        // 10 minutes ago and a 15 minute InactivityLimit, the method returns without asking.
        if (IsSessionLocked || DateTime.UtcNow - apiService.LastSessionActivityUtc < InactivityLimit)
        {
            return;
        }

        // Read once so the whole message uses a single SaveEnabled value. When it is false the
        // middle part is empty and the message is only the start and end parts.
        var saveEnabled = SaveEnabled;

        var title = (string)(StringConverter)341;
        Module1.DecodeXor(ref title, new object[] { "༝ǰĬ\u000Fu", 1249, 20279, false, (char)5229, (char)4152 });

        var messageStart = (string)(StringConverter)344;
        Module1.DecodeXor(ref messageStart, new object[] { 16466, 1493, 26818, false });

        string versionPart;
        if (!saveEnabled)
        {
            versionPart = "";
        }
        else
        {
            versionPart = (string)(StringConverter)347;
            Module1.DecodeXor(ref versionPart, new object[] { 2763, "", 264, DefaultAppVersion });
        }

        var messageEnd = (string)(StringConverter)352;
        Module1.DecodeXor(ref messageEnd, new object[] { DefaultStatusText, "ۆ\u0091ʈ", "ۚő", 8, 3186, false });

        var confirmed = await dialogService.ShowConfirmationAsync(title, string.Concat(messageStart, versionPart, messageEnd));

        // The user may have become active or locked the session while the dialog was open
        if (IsSessionLocked || DateTime.UtcNow - apiService.LastSessionActivityUtc < InactivityLimit)
        {
            return;
        }

        if (confirmed)
        {
            var fileName = (string)(StringConverter)354;
            Module1.DecodeXor(ref fileName, new object[] { (char)15114, "" });
            await SignInAgainAsync(fileName, true);
        }
        else
        {
            // Declining keeps the current session instead of signing in again.
            KeepSessionAlive();
        }
    }

    private async Task<bool> LoginFlowAsync()
    {
        while (true)
        {
            // Every failed attempt and every finished unregister request comes back here, and a
            // new LoginDialog is created on each pass.
            var loginDialog = new LoginDialog();
            var dialogResult = await dialogService.ShowDialogAsync(loginDialog);

            if (dialogResult is LoginDialogResult loginResult)
            {
                var authResult = await authenticationService.LoginAsync(loginResult.Login, loginResult.Password);

                if (authResult.Item1)
                {
                    // Credentials are saved only after a successful login, with RememberMe passed
                    // through. Brands and RecentModules are then emptied before returning true.
                    CredentialsHelper.SaveCredentials(loginResult.Login, loginResult.Password, loginResult.RememberMe);
                    Brands.Clear();
                    RecentModules.Clear();
                    return true;
                }

                var errorTitle = (string)(StringConverter)370;
                Module1.DecodeXor(ref errorTitle, new object[] { 4564, (char)1236, (char)857, false });

                var errorMessage = authResult.Item2;
                // When the service gives no error text, a fallback message is shown instead.
                if (errorMessage == null)
                {
                    errorMessage = (string)(StringConverter)375;
                    Module1.DecodeXor(ref errorMessage, new object[] { "༝ǰĬ\u000Fu", 1249, 20279, false, (char)5229, (char)4096 });
                }

                await dialogService.ShowMessageAsync(errorTitle, errorMessage, MessageType.Error);
                continue;
            }

            // For this request, AuthenticateAsync only checks the credentials. It neither
            // completes a login nor saves anything.
            if (dialogResult is UnregisterPCRequest unregisterRequest)
            {
                // Unregistering this PC requires valid credentials first
                var authResult = await authenticationService.AuthenticateAsync(unregisterRequest.Login, unregisterRequest.Password);
                if (!authResult.Item1)
                {
                    var authErrorTitle = (string)(StringConverter)378;
                    Module1.DecodeXor(ref authErrorTitle, new object[] { 16466, 1493, 26818, false });

                    var authErrorPrefix = (string)(StringConverter)382;
                    Module1.DecodeXor(ref authErrorPrefix, new object[] { 2763, "", 264, 3979 });

                    // The message is the prefix followed by Item2. If Item2 is null, only the
                    // prefix is shown, because string.Concat treats null as empty.
                    await dialogService.ShowMessageAsync(authErrorTitle, string.Concat(authErrorPrefix, authResult.Item2), MessageType.Error);
                    continue;
                }

                var unregisterResult = await authenticationService.UnregisterHardwareAsync();
                if (unregisterResult.Item1)
                {
                    var successTitle = (string)(StringConverter)386;
                    Module1.DecodeXor(ref successTitle, new object[] { 1393, "ۆ\u0091ʈ", "ۚő", 8, 3186, false });

                    var successMessage = (string)(StringConverter)388;
                    Module1.DecodeXor(ref successMessage, new object[] { (char)15114, "" });

                    await dialogService.ShowMessageAsync(successTitle, successMessage, MessageType.Success);
                    // After a successful unregister the stored credentials are removed, and the
                    // loop reopens the login dialog instead of returning.
                    CredentialsHelper.RemoveCredentials();
                    continue;
                }

                var failureTitle = (string)(StringConverter)405;
                Module1.DecodeXor(ref failureTitle, new object[] { 137, "", 1046, 6448 });

                var failurePrefix = (string)(StringConverter)417;
                Module1.DecodeXor(ref failurePrefix, new object[] { 5899, (char)1874, 39, "૪\u0EF3" });

                // Built the same way as the authentication error, from a prefix and the unregister
                // call's Item2.
                await dialogService.ShowMessageAsync(failureTitle, string.Concat(failurePrefix, unregisterResult.Item2), MessageType.Error);
                continue;
            }

            // User cancelled
            return false;
        }
    }
}

/*
 * Shows modal message, confirmation and countdown dialogs on the DialogHost named "RootDialog",
 * one at a time. Each Show method waits on a single-slot semaphore, builds the matching view and
 * copies ResellerColorStyle into it. It then awaits DialogHost.Show until the view closes itself,
 * and releases the semaphore in a finally block so a failed show cannot block later calls. A
 * confirmation counts as yes only when the view closed with the boolean true; any other close
 * value, including null, counts as no.
 */
using MaterialDesignThemes.Wpf;
using PritaTia.Views;
using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection; // Para Ioc.Default

namespace PritaTia.Services;

public partial class DialogService : IDialogService
{
    public string ResellerColorStyle { get; set; } = "Primary"; // Estilo por defecto: Primary

    public string Header { get; set; } = string.Empty;

    public async Task<bool> ShowCountdownConfirmationAsync(string message, int seconds, string title = "Recomendación", string yesButtonText = "Inyectar")
    {
        await _dialogSemaphore.WaitAsync();
        try
        {
            var dialog = new CountdownConfirmationDialog(seconds)
            {
                Title = title,
                Message = message,
                ResellerColorStyle = ResellerColorStyle,
                YesButtonText = yesButtonText
            };

            var result = await DialogHost.Show(dialog, RootDialogIdentifier);
            
            // Stops the view's countdown timer after the dialog has closed, whether the timer, a
            // button or anything else closed it, so no further tick runs on a view that is gone.
            dialog.Cleanup(); 
            return result is true;
        }
        finally
        {
            _dialogSemaphore.Release();
        }
    }

    public static class ResellerColors
    {
        /// <summary>
        /// Order matters: GetStyleName picks by position, so reordering or inserting entries
        /// changes which style each index maps to.
        /// </summary>
        public static readonly string[] AvailableStyles = new[]
        {
            "Primary", // Verde
            "Secondary", // Azul
            "Success", // Verde-azulado
            "Warning", // Amarillo
            "Danger", // Rojo
            "Orange", // Naranja
            "Purple", // Morado
            "Teal" // Turquesa
        };

        public static string GetStyleName(int resellerIndex)
        {
            // Wraps an index around the eight entries: index 10 gives 10 % 8 = 2, "Success".
            // Callers must pass a non-negative index, since a negative one gives a negative
            // remainder and the array access throws.
            return AvailableStyles[resellerIndex % AvailableStyles.Length];
        }
    }
}

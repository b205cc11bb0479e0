/*
 * Selects a module by name across all brands, and marks DTC errors whose description, with its
 * leading code removed, contains a filter string, or clears every mark.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// Brands are searched in order and the first module whose MethodName matches, ignoring
        /// case, is selected; a blank name or no match leaves SelectedModule unchanged.
        /// </summary>
        private void SelectModuleByName(string methodName)
        {
            if (string.IsNullOrWhiteSpace(methodName))
                return;
            foreach (var brand in this.Brands)
            {
                var module = brand.Ecus.FirstOrDefault(
                    m => string.Equals(m.MethodName, methodName, StringComparison.OrdinalIgnoreCase));
                if (module != null)
                {
                    this.SelectedModule = module;
                    return;
                }
            }
        }

        /// <summary>
        /// Example: "p0420 low fuel" is uppercased, letters and digits are skipped from index 3 to
        /// the space at 5, then whitespace, giving "LOW FUEL"; with nothing after the code the
        /// whole uppercased text returns.
        /// </summary>
        private string StripDtcCode(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;
            text = text.ToUpperInvariant();
            int i = 3;
            while (i < text.Length && char.IsLetterOrDigit(text[i]))
                i++;
            while (i < text.Length && char.IsWhiteSpace(text[i]))
                i++;
            if (i < text.Length)
                return text.Substring(i);
            return text;
        }

        private void ApplyDtcFilter(string filter)
        {
            foreach (var dtcError in this.DtcErrors)
            {
                var description = StripDtcCode(dtcError.Description);
                // The comparison is ordinal against uppercased text, so lowercase filter letters
                // never match; every error is reassigned, replacing earlier selections.
                dtcError.IsSelected = description.Trim().Contains(filter);
            }
        }

        private void ClearDtcSelection()
        {
            foreach (var dtcError in this.DtcErrors)
            {
                dtcError.IsSelected = false;
            }
        }
    }
}

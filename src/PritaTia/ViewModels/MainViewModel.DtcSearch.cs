/*
 * Searches the DTC list for a user-entered term. It reports the matching row indices in
 * `Messages`, stores the first match for binding and, after the user confirms, marks every match
 * as selected. Matching uses the code text after `StripDtcCode`, while the highlight step
 * `ApplyDtcFilter` tests the stripped descriptions instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
        [RelayCommand]
        private async Task SearchDtcAsync()
        {
            // Output from earlier searches is cleared, so `Messages` only ever holds the current
            // run's result.
            Messages.Clear();
            // Blank input also drops any earlier selection and the first-match marker.
            if (string.IsNullOrWhiteSpace(DtcSearchText))
            {
                Messages.Add("Please enter a search term.");
                ClearDtcSelection();
                FirstMatchingDtcError = null;
                return;
            }

            // The term is trimmed and uppercased, and each code is uppercased before `Contains`,
            // so matching is case-insensitive.
            var searchTerm = DtcSearchText.Trim().ToUpper();
            var matchingIndices = new List<int>();
            var dtcDescriptions = new List<string>();

            // Search through DTC codes and collect descriptions
            for (int i = 0; i < DtcErrors.Count; i++)
            {
                var dtcError = DtcErrors[i];
                // For "P0301", nothing follows the code, so the whole "P0301" is kept and a term
                // like "030" matches. For "P0301 Cylinder misfire", only "CYLINDER MISFIRE" is
                // searched.
                var visibleCode = StripDtcCode(dtcError.Code);
                if (visibleCode.ToUpper().Contains(searchTerm))
                {
                    matchingIndices.Add(i);
                    // "CYLINDER MISFIRE" has 16 characters and becomes "CYLIND...", so the dialog
                    // line for row 0 reads "0     CYLIND...".
                    var displayCode = visibleCode.Length > 6 ? visibleCode.Substring(0, 6) + "..." : visibleCode;
                    dtcDescriptions.Add($"{i}     {displayCode}");
                }
            }

            // `ApplyDtcFilter` below already sets `IsSelected` from descriptions. Declining the
            // dialog leaves those marks in place, and confirming adds the code matches on top.
            if (matchingIndices.Any())
            {
                // Build a list of found DTC codes
                Messages.Add($"Found {matchingIndices.Count} DTC code(s): {string.Join(", ", matchingIndices)}");

                // Scroll the DataGrid to the first match (and highlight it)
                ApplyDtcFilter(searchTerm);

                // Expose the matched DTC error for bound UI
                FirstMatchingDtcError = DtcErrors[matchingIndices.First()];

                var selectionMessage = new StringBuilder();
                selectionMessage.AppendLine($"We found {matchingIndices.Count} DTC Codes:");

                // Add DTC descriptions to the confirmation message (limit to first 10 for readability)
                for (int i = 0; i < Math.Min(dtcDescriptions.Count, 10); i++)
                {
                    selectionMessage.AppendLine(dtcDescriptions[i]);
                }
                // With 13 matches, the dialog lists 10 lines followed by "... and 3 more".
                if (dtcDescriptions.Count > 10)
                {
                    selectionMessage.AppendLine($"... and {dtcDescriptions.Count - 10} more");
                }
                
                var result = await dialogService.ShowConfirmationAsync("DTC Search Results", selectionMessage.ToString());
                
                // Code matches are only selected after the user confirms.
                if (result)
                {
                    // Set IsSelected to true for all matching indices
                    foreach (var index in matchingIndices)
                    {
                       DtcErrors[index].IsSelected = true;
                    }
                    
                    Messages.Add($"Selected {matchingIndices.Count} DTC code(s)."); 
                }
            }
            else
            {
                // The term is echoed in its uppercased form.
                Messages.Add($"'{searchTerm}' was not found.");
                
                // Clear the first match marker
                ClearDtcSelection();
                FirstMatchingDtcError = null;
            }
        }
    }
}

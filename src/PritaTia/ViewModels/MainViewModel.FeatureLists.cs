/*
 * Turns a firmware processing result into two display lists, premium and ecology, on the UI
 * thread. The file also holds subscription checks; `IsSubscriptionValid` serves as the enable
 * condition of a command that performs no work itself.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using System;
using System.Windows;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        private void ApplyProcessingResult(ProcessingResult result)
        {
            // When called from a worker thread, the same method is re-run synchronously on the
            // dispatcher, and the outer call returns without touching the lists.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(() => ApplyProcessingResult(result));
                return;
            }

            // Both lists are emptied first, so repeated results never accumulate entries.
            PremiumFeatures.Clear();
            EcologyFeatures.Clear();

            // The gear limiter is read from a separate bool, not from `FeaturesFound`. Its ratios
            // are shown to three decimals, so a `MinRatio` of 0.5 appears as "R0.500".
            if (result.GearLimiter) PremiumFeatures.Add($"Gear Limiter (R{result.GearLimiterData.MinRatio:F3} - R{result.GearLimiterData.MaxRatio:F3})");
            // Each flag is tested on its own, so several entries can be added. The order of these
            // checks is the order of the lists.
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.SpeedLimiter)) EcologyFeatures.Add("Speed Limiter");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.LowPowerMode)) EcologyFeatures.Add("Eco Power Mode");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.ISG)) EcologyFeatures.Add("Stop-Start (ISG)");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.ClutchFlatshift)) EcologyFeatures.Add("Flatshift");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.ExtraConsumption)) EcologyFeatures.Add("Extra Consumption Limiters");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.EngineCleaning)) EcologyFeatures.Add("Engine Cleaning (DPF/FAP)");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.EngineHeat)) EcologyFeatures.Add("Engine Heat Mode");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.Tvpi)) PremiumFeatures.Add($"TVPI Fault Fix (Val: {result.TvpiValue})");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.Cylinder4Cut)) PremiumFeatures.Add("Cylinder 4 Cut-off");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.Llc)) PremiumFeatures.Add("LLC");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.RevLimit)) PremiumFeatures.Add("RevLimit Modulation");
            if (result.FeaturesFound.HasFlag(FeatureFoundFlags.FlashFromCeList)) PremiumFeatures.Add("Unlocked Flash From CE List");
        }
        
        /// <summary>
        /// The command body is empty; the command is enabled whenever `UserSubscriptionType` is
        /// anything other than `None`.
        /// </summary>
        [RelayCommand(CanExecute = nameof(IsSubscriptionValid))]
        private void EmptyHandler()
        {
        }

        private bool IsSubscriptionValid()
        {
            return UserSubscriptionType != SubscriptionType.None;
        }

        private bool IsPremiumSubscription2()
        {
            // Only an exact `Premium` value counts here.
            return UserSubscriptionType == SubscriptionType.Premium;
        }
    }
}

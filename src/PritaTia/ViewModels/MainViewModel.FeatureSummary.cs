using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;
using PritaTia.Views;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, System.IDisposable
    {
        private string BuildFeatureSummary(FeatureFlags flags)
        {
            List<string> parts = new List<string>();
            if (flags.HasFlag(FeatureFlags.RestoreStock))
            {
                string text = (string)(StringConverter)465;
                Module1.DecodeXor(ref text, new object[] { 4564, (char)1236, (char)857, false });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.EgrOff))
            {
                string text = (string)(StringConverter)473;
                Module1.DecodeXor(ref text, new object[] { "༝ǰĬ\u000Fu", 1249, 20279, false, (char)5229, (char)4152 });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.DpfOff))
            {
                string text = (string)(StringConverter)478;
                Module1.DecodeXor(ref text, new object[] { 16466, 1493, 26818, false });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.CatOff))
            {
                string text = (string)(StringConverter)486;
                Module1.DecodeXor(ref text, new object[] { 2763, "", 264, 3979 });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.ScrOff))
            {
                string text = (string)(StringConverter)493;
                Module1.DecodeXor(ref text, new object[] { 1393, "ۆ\u0091ʈ", "ۚő", sizeof(long), 3186, false });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.SapOff))
            {
                string text = (string)(StringConverter)500;
                Module1.DecodeXor(ref text, new object[] { (char)lwabpfEbRKbLCeSEXSlAndLHsMfB, "" });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.FlapsOff))
            {
                string text = (string)(StringConverter)506;
                Module1.DecodeXor(ref text, new object[] { ZRYMLuESmoWlpttejIEcgYNJWZDQ, "", 1046, 6448 });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.EvapOff))
            {
                string text = (string)(StringConverter)512;
                Module1.DecodeXor(ref text, new object[] { 5899, (char)1874, 39, "૪\u0EF3" });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.ImmoOff))
            {
                string text = (string)(StringConverter)521;
                Module1.DecodeXor(ref text, new object[] { 49987, 5862, (char)2669 });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.HpPlus))
            {
                string text = (string)(StringConverter)529;
                Module1.DecodeXor(ref text, new object[] { 11807, 5430, 16117, (char)5715, false, 2574 });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.NoxOff))
            {
                string text = (string)(StringConverter)535;
                Module1.DecodeXor(ref text, new object[] { 839, 22154, false, 10670, 1048, 9282 });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.SplOff))
            {
                string text = (string)(StringConverter)545;
                Module1.DecodeXor(ref text, new object[] { "", false, 26077, (char)760, "ࣾ#Ď&" });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.TvaOff))
            {
                string text = (string)(StringConverter)553;
                Module1.DecodeXor(ref text, new object[] { 5521, "" });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.OpfOff))
            {
                string text = (string)(StringConverter)XrokRCsrlkQIrmJBDuADIIAeVilI;
                Module1.DecodeXor(ref text, new object[] { 393, (char)400, 1303 });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.ReadinessOff))
            {
                string text = (string)(StringConverter)572;
                Module1.DecodeXor(ref text, new object[] { (char)2494, 5972, false, 18166, 11320 });
                parts.Add(text);
            }
            if (flags.HasFlag(FeatureFlags.StartStopOff))
            {
                string text = (string)(StringConverter)583;
                Module1.DecodeXor(ref text, new object[] { 10195, (char)7780, 3596, 7810, false });
                parts.Add(text);
            }
            if (parts.Any())
            {
                string text = (string)(StringConverter)593;
                Module1.DecodeXor(ref text, new object[] { (char)384, 40377, 4722, false, (char)261, "౽؇ྻʴC" });
                parts.Add(text);
            }
            return string.Concat(parts);
        }
    }
}

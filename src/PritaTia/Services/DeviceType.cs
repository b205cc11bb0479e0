/*
 * Defines a three-way device classification: primary, secondary, or not known.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using PritaTia.Helpers;
using PritaTia.Models;

namespace PritaTia.Services
{
    public enum DeviceType
    {
        /// <summary>
        /// Listed first, so it has the value 0 and is what an unassigned field of this type holds.
        /// </summary>
        Unknown,
        Primary,
        Secondary
    }
}

/*
 * Plain data classes with settable properties and no behavior of their own, holding module update
 * details, a list of notifications, and a login name, password and machine identifiers.
 */
using System;

using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using System.Collections.Generic;

using Application = System.Windows.Application;

namespace PritaTia.Services
{
    /// <summary>
    /// Module update information model
    /// </summary>
    public class ModuleUpdateInfo
    {
        /// <summary>
        /// Count is set on its own, and nothing in this class keeps it equal to the number of items
        /// in Modules.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Modules has no initializer, so it stays null until assigned, unlike Data in
        /// NotificationsResult.
        /// </summary>
        public List<ModuleUpdateItem> Modules { get; set; }
    }

    /// <summary>
    /// Individual module update item
    /// </summary>
    public class ModuleUpdateItem
    {
        public string Brand { get; set; }
        public string ECU { get; set; }
        public DateTime CreatedModifiedDate { get; set; }
    }

    /// <summary>
    /// Notifications the server holds after a cursor
    /// </summary>
    public class NotificationsResult
    {
        /// <summary>
        /// Data starts as an empty list, so it can be enumerated without a null check when never
        /// assigned.
        /// </summary>
        public List<PritaTia.Models.NotificationItem> Data { get; set; } = new();
    }

    /// <summary>
    /// Login request DTO
    /// </summary>
    public class LoginHardwareDto
    {
        /// <summary>
        /// Each field starts as an empty string rather than null.
        /// </summary>
        public string Login { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string WindowsSerial { get; set; } = string.Empty;
        public string SSDSerial { get; set; } = string.Empty;
        public string CPUSerial { get; set; } = string.Empty;
        public string MotherboardSerial { get; set; } = string.Empty;
        public string ComputerName { get; set; } = string.Empty;
        public string BuildVersion { get; set; } = string.Empty;
    }
}

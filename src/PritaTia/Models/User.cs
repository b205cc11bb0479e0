/*
 * Account record holding credentials, contact details, expiry dates for three entitlements, upload
 * counters, a wallet balance, and identifier sets for a primary and a secondary device. The data
 * annotation attributes declare validation limits, such as Login and PasswordHash being required
 * with maximum lengths 50 and 200. They only take effect where a validator or the data layer reads
 * them.
 */
using System.ComponentModel.DataAnnotations;

namespace PritaTia.Models
{
    public class User
    {
        public int Id { get; set; }

        /// <summary>
        /// The type is nullable, so null compiles, but validation then rejects it as missing.
        /// </summary>
        [Required]
        [StringLength(50)]
        public string? Login { get; set; }

        [Required]
        [StringLength(200)]
        public string? PasswordHash { get; set; }

        /// <summary>
        /// Not marked Required, so a null Email passes validation; only a non-null value must look
        /// like an address.
        /// </summary>
        [EmailAddress]
        public string? Email { get; set; }

        public DateTime? PremiumExpirationDate { get; set; }
        public DateTime? SubscriptionExpirationDate { get; set; }
        public DateTime? HpPlusExpirationDate { get; set; }

        [MaxLength(100)]
        public string? Name { get; set; }

        [MaxLength(20)]
        public string? Phone { get; set; }

        public DateTime? BirthDate { get; set; }

        [MaxLength(200)]
        public string? AdditionalInfo { get; set; }

        /// <summary>
        /// Kept alongside FileUploadsToday; nothing in this class resets the count when the day
        /// changes.
        /// </summary>
        public DateTime? LastFileUploadUtc { get; set; }

        public int FileUploadsToday { get; set; } = 0;

        public int WalletBalance { get; set; } = 0;

        /// <summary>
        /// The first of the primary device's identifiers; the Secondary-prefixed fields below
        /// mirror this set one to one.
        /// </summary>
        public string? WindowsSerial { get; set; } = null;

        public string? SSDSerial { get; set; } = null;

        public string? CPUSerial { get; set; } = null;

        public string? MotherboardSerial { get; set; } = null;

        public string? ComputerName { get; set; } = null;

        public string? BuildVersion { get; set; } = null;

        public string? SecondaryWindowsSerial { get; set; } = null;

        public string? SecondarySSDSerial { get; set; } = null;

        public string? SecondaryCPUSerial { get; set; } = null;

        public string? SecondaryMotherboardSerial { get; set; } = null;

        public string? SecondaryComputerName { get; set; } = null;

        public string? SecondaryBuildVersion { get; set; } = null;

        /// <summary>
        /// Defaults to false, so a new user starts with the secondary device inactive.
        /// </summary>
        public bool IsSecondaryDeviceActive { get; set; } = false;

        public DateTime? FirstHardwareChangeUtc { get; set; }

        public int HardwareChangesCount { get; set; } = 0;

        public string? Token { get; set; }

        [MaxLength(100)]
        public string? Reseller { get; set; }

        /// <summary>
        /// Validation rejects any value longer than seven characters.
        /// </summary>
        [MaxLength(7)]
        public string? ColorStyle { get; set; }
    }
}

using System.Collections.Generic;
namespace PritaTia.Models
{
    public partial class Brand
    {
        public required string Name { get; set; } // Name of the brand
        /// <summary>
        /// Starts as an empty list, so a brand without ECUs needs no initializer.
        /// </summary>
        public List<ECU> Ecus { get; set; } = new(); // ECUs of the brand
    }
}

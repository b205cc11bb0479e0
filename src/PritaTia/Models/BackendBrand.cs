using System.Collections.Generic;

namespace PritaTia.Models;

// Brand class - represents a vehicle manufacturer
public class Brand {
    public required string Name { get; set; }               // name - Brand name (e.g., "Nissan", etc)
    public List<ECU> Ecus { get; set; } = [];               // List of ECUs for this brand

    public Brand() {
    }
}

// ECU class - represents an Engine Control Unit
public class ECU {
    public required string Name { get; set; }               // name - ECU name (e.g., "M7LXUmbc")
    public required string MethodName { get; set; }         // MethodName - Method to be used (e.g., "16LS04")
}

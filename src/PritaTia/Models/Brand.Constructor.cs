using System.Collections.Generic;

namespace PritaTia.Models;

// Brand class - represents a vehicle manufacturer
public partial class Brand {
    public Brand() {
    }
}

namespace PritaTia.Models
{
    // ECU class - represents an Engine Control Unit
    /// <summary>
    /// Both names are required, so every object initializer must set them.
    /// </summary>
    public class ECU
    {
        public required string Name { get; set; }
        public required string MethodName { get; set; }
    }
}

namespace PritaTia.Models
{
    /// <summary>
    /// Both names are required, so every object initializer must set them.
    /// </summary>
    public class ECU
    {
        public required string Name { get; set; }
        public required string MethodName { get; set; }
    }
}

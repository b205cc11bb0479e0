/*
 * Carries a star rating for a module; this class enforces no range on Stars.
 */
namespace PritaTia.Models
{
    public class VoteRequest
    {
        public int ModuleId { get; set; }
        public int Stars { get; set; }
    }
}

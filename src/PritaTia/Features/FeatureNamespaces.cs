// The feature namespaces that the view models, dialogs and TicketNormalizationHelper import. No
// type lives in them; their declarations keep those imports valid.

namespace PritaTia.Features.Authentication.Services
{
}

namespace PritaTia.Features.Tickets.Services
{
}

/*
 * Signature matching GetResellerName: an authentication service in, a string out.
 */
using PritaTia.Services;

public delegate string ResellerNameSelector(AuthenticationService service);

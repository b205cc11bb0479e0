/*
 * Signature matching the hardware login string writers, such as SetLogin.
 */
using PritaTia.Services;

public delegate void LoginHardwareStringSetter(LoginHardwareDto dto, string value);

/*
 * Signature for a parameterless method that returns an application domain.
 */
using System;

public delegate AppDomain AppDomainProvider();

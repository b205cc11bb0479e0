/*
 * Signature that selects a string from a module.
 */
using PritaTia.Models;

public delegate string ModuleNameSelector(Module module);

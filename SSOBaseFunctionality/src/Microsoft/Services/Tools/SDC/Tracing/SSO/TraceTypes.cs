/*
 * Bit flags combined with bitwise OR to select trace categories and thread details; Off is zero.
 */
using System;

namespace Microsoft.Services.Tools.SDC.Tracing.SSO
{
    [Flags] 
    public enum TraceTypes
    {
        Off = 0,
        InOut = 1,
        Error = 2,
        Warning = 4,
        Info = 8,
        IncludeThreadName = 128, 
        IncludeThreadHash = 256,
        Verbose = 512
    }     
}

using System;

namespace Com.DocuSign.DSA.Document
{
    /// <summary>
    /// The parts a visible signature shows. The values are the appearance bits of the field data
    /// (AM, in hex), the same bits the Office package uses.
    /// </summary>
    [Flags]
    public enum AppearanceMask
    {
        None = 0,
        GraphicalImage = 0x01,
        Time = 0x02,
        Reason = 0x04,
        SignedBy = 0x08,
        Title = 0x20,
        Logo = 0x40,
        Initials = 0x40000000,
    }
}

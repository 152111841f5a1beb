/*
 * Bit flags naming which task fields changed, as IOpeTaskChanged reports them.
 */
using System;

namespace CyroRo.Server
{
    //////////////////////////////////////////////////////////////////////////

    [Flags]
    public enum TaskChangedFields
    {
        /// <summary>
        /// Each member after None has its own bit, so values combine with the | operator. None is
        /// zero and means no field changed.
        /// </summary>
        None           = 0x00000000,
        DateCreated    = 0x00000001,
        Description    = 0x00000002,
        Id             = 0x00000004,
        IsContainer    = 0x00000008,
        IsPinned       = 0x00000010,
        Order          = 0x00000020,
        ParentId       = 0x00000040,
        Name           = 0x00000080
    }

    //////////////////////////////////////////////////////////////////////////
}

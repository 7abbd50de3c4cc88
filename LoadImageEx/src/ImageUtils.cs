/*
 * Declares the dispatch-only COM contract that LoadImageEx implements to make an OLE picture's
 * white pixels transparent.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace LoadImageEx
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("203de16d-14a1-4959-a713-54a1a169efac")]
    public interface ImageUtils
    {
        /// <summary>
        /// Late-bound callers invoke this method by dispatch ID 1, so the number must stay fixed.
        /// </summary>
        [DispId(1)]
        stdole.IPicture MakeTransparent(stdole.IPicture source);
    }
}

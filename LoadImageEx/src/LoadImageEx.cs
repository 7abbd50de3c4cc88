using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
namespace LoadImageEx
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("cbf64955-1036-4f21-9ba1-6f168623c10e")]
    [ProgId("LoadImageEx.ImageUtils")]
    public class LoadImageEx : ImageUtils
    {
        /// <summary>
        /// Derives from AxHost only to reach its protected static converter from an OLE picture.
        /// </summary>
        internal sealed class ConvertImage : AxHost
        {
            [StructLayout(LayoutKind.Sequential)]
            private sealed class PICTDESC
            {
                public int cbSizeOfStruct = Marshal.SizeOf(typeof(PICTDESC));
                public int picType = 1; // PICTYPE_BITMAP
                public IntPtr hbitmap;
                // The rest of the union, sized for its metafile form; a bitmap's hpal stays 0 here.
                public int xExt, yExt;
            }

            [DllImport("oleaut32.dll", PreserveSig = false)]
            private static extern stdole.IPicture OleCreatePictureIndirect(PICTDESC desc, ref Guid iid, bool fOwn);

            private ConvertImage() : base(null) { }
            public static stdole.IPicture GetIPictureDisp(Image image)
            {
                // AxHost's own converter takes the bitmap's handle on a light gray background, which
                // fills the transparent pixels; a transparent background keeps the alpha channel.
                Guid iid = typeof(stdole.IPicture).GUID;
                return OleCreatePictureIndirect(new PICTDESC { hbitmap = ((Bitmap)image).GetHbitmap(Color.FromArgb(0)) }, ref iid, true);
            }

            public static Image GetPicture(stdole.IPicture image)
            {
                return GetPictureFromIPicture(image);
            }
        }
        public stdole.IPicture MakeTransparent(stdole.IPicture source)
        {
            try
            {
                // The cast throws if the picture is not a bitmap, so metafiles fall to the catch.
                using (Bitmap bitmap = (Bitmap)ConvertImage.GetPicture(source))
                {
                    // Only pure white becomes transparent; near-white pixels stay opaque.
                    bitmap.MakeTransparent(System.Drawing.Color.White);
                    return ConvertImage.GetIPictureDisp(bitmap);
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                // On failure the host gets back the same object it passed in.
                return source;
            }
        }
    }
}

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
        /// Derives from AxHost only to reach its protected static picture converters.
        /// </summary>
        internal sealed class ConvertImage : AxHost
        {
            private ConvertImage() : base(null) { }
            public static stdole.IPicture GetIPictureDisp(Image image)
            {
                return (stdole.IPicture)GetIPictureFromPicture(image);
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
                Bitmap bitmap = (Bitmap)ConvertImage.GetPicture(source);
                // Only pure white becomes transparent; near-white pixels stay opaque.
                bitmap.MakeTransparent(System.Drawing.Color.White);
                return ConvertImage.GetIPictureDisp(bitmap);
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

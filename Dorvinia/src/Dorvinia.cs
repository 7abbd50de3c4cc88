/*
 * Lets a COM client show a Windows Forms message box and start a background HTTP file upload, both
 * parented to a window handle passed in as an int. WinWrap turns that int handle into an
 * IWin32Window owner for the dialogs. Upload reports success to COM clients through the
 * UploadComplete event described by IUploadEvents.
 */
using System;
using System.Net;
using System.Web;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace Dorvinia
{
    /// <summary>
    /// Adapts a raw window handle so it can own Forms dialogs; it neither checks nor frees the
    /// handle.
    /// </summary>
    public class WinWrap : IWin32Window
    {
        private IntPtr _hwnd;
        public WinWrap(IntPtr handle) {
            _hwnd = handle;
        }
        #region IWin32Window Members
        public IntPtr Handle {
            get { return _hwnd; }
        }
        #endregion
    }

    //
    // Message Box
    //
    [Guid("d4d0aa6b-78e8-4fcb-ab39-9920610dab99")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IBox
    {
        [DispId(1)]
        int Show(int hwnd, string txt, string caption, int buttons, int icon, int default_button);
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("829cbcaa-efdd-403d-84da-4a3b565c2590")]
    [ComSourceInterfaces(typeof(IBox))]
    public class MessageBox : IBox
    {
        public int Show(int hwnd, string txt, string caption, int buttons, int icon, int default_button) {
            using (new EnableThemingInScope(true)) {
                // The int arguments are cast straight to the Forms enums, so callers must pass
                // those enums' numeric values, and the chosen DialogResult comes back as its int
                // value.
                return (int)System.Windows.Forms.MessageBox.Show(new WinWrap(new IntPtr(hwnd)), txt, caption, (MessageBoxButtons)buttons, (MessageBoxIcon)icon, (MessageBoxDefaultButton)default_button);
            } 
        }
    }

    //
    // file upload
    //
    public delegate void UploadCompleteDelegate();

    [Guid("66c59d2f-310c-442d-ba71-37bc71195c3a")]  
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IUploadEvents  
    {
        void UploadComplete();
    }

    [Guid("b22a86d0-1371-4aff-96b1-b900542671b3")]  
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IUpload
    {
        [DispId(1)]
        bool UploadFile(string file, string url, int ParentHWND);
    }

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("a15c056e-8e54-43b7-80a4-2dd483a7b5fd")]
    [ComSourceInterfaces(typeof(IUploadEvents))]
    public class Upload : IUpload
    {
        /// <summary>
        /// Raised only when an upload finishes without error; nothing is raised when no handler is
        /// attached.
        /// </summary>
        public event UploadCompleteDelegate UploadComplete;

        /// <summary>
        /// Posts the file to url as a multipart file upload in the background and returns true once
        /// it has started. Its end is reported through the caller's synchronization context:
        /// UploadComplete, or the error in a message box owned by ParentHWND.
        /// </summary>
        public bool UploadFile(string file, string url, int ParentHWND) {
            WinWrap owner = new WinWrap(new IntPtr(ParentHWND));
            try {
                WebClient wc = new WebClient();
                // The method returns before the upload ends, so this handler disposes the client
                // itself.
                wc.UploadFileCompleted += delegate(object sender, UploadFileCompletedEventArgs e) {
                    wc.Dispose();
                    if (e.Error != null) {
                        System.Windows.Forms.MessageBox.Show(owner, e.Error.Message);
                    } else if (UploadComplete != null) {
                        UploadComplete();
                    }
                };
                // A malformed url makes the Uri constructor throw before anything is sent, which
                // ends in the catch below and a false result.
                wc.UploadFileAsync(new Uri(url), "POST", file);
                return true;
            } catch (Exception exc) {
                System.Windows.Forms.MessageBox.Show(owner, exc.Message);
                return false;
            }
        }
    }
}

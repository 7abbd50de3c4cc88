using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Dorvinia
{
    /// <summary>
    /// For the scope of a using block, activates an activation context that selects version 6 of
    /// the common controls, so dialogs get visual styles even when the host process has none.
    /// Dispose deactivates it. Where activation contexts do not exist (not Windows) it does nothing.
    /// </summary>
    public class EnableThemingInScope : IDisposable
    {
        private const string Manifest =
            "<assembly xmlns=\"urn:schemas-microsoft-com:asm.v1\" manifestVersion=\"1.0\"><dependency><dependentAssembly>" +
            "<assemblyIdentity type=\"win32\" name=\"Microsoft.Windows.Common-Controls\" version=\"6.0.0.0\" " +
            "processorArchitecture=\"*\" publicKeyToken=\"6595b64144ccf1df\" language=\"*\"/>" +
            "</dependentAssembly></dependency></assembly>";

        // One context serves every scope of the process; it is created on first use.
        private static IntPtr hActCtx = IntPtr.Zero;
        private IntPtr cookie = IntPtr.Zero;

        public EnableThemingInScope(bool enable) {
            if (enable && Environment.OSVersion.Platform == PlatformID.Win32NT && EnsureActivationContext()) {
                if (!ActivateActCtx(hActCtx, out cookie)) { cookie = IntPtr.Zero; }
            }
        }

        public void Dispose() {
            if (cookie != IntPtr.Zero) {
                DeactivateActCtx(0, cookie);
                cookie = IntPtr.Zero;
            }
        }

        private static bool EnsureActivationContext() {
            if (hActCtx == IntPtr.Zero) {
                string file = Path.Combine(Path.GetTempPath(), "Dorvinia.CommonControls6.manifest");
                File.WriteAllText(file, Manifest);
                ACTCTX context = new ACTCTX();
                context.cbSize = Marshal.SizeOf(typeof(ACTCTX));
                context.lpSource = file;
                IntPtr handle = CreateActCtx(ref context);
                // INVALID_HANDLE_VALUE (-1) means the context could not be made; theming is then skipped.
                if (handle.ToInt64() != -1) { hActCtx = handle; }
            }
            return hActCtx != IntPtr.Zero;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct ACTCTX
        {
            public int cbSize;
            public int dwFlags;
            public string lpSource;
            public ushort wProcessorArchitecture;
            public ushort wLangId;
            public string lpAssemblyDirectory;
            public string lpResourceName;
            public string lpApplicationName;
            public IntPtr hModule;
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateActCtx(ref ACTCTX actctx);

        [DllImport("kernel32.dll")]
        private static extern bool ActivateActCtx(IntPtr hActCtx, out IntPtr lpCookie);

        [DllImport("kernel32.dll")]
        private static extern bool DeactivateActCtx(int dwFlags, IntPtr lpCookie);
    }
}

/*
 * Main picks one of three modes from the arguments and otherwise prints the usage and returns 2.
 * The pane mode saves the settings the pane reads, then docks an InspectorPane in the window and
 * prints each event it raises. The message and upload modes wait until the window is shown, use
 * its handle as the owner of a Dorvinia dialog and print the result. The message mode closes the
 * window at once; the upload mode closes it when UploadComplete is raised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Example
{
    /// <summary>
    /// Does the host's part for the libraries: creates them, owns their windows and prints what
    /// they report. LoadImageEx is left out: it needs OLE pictures, which Mono cannot make.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its windows and the OLE features
        /// that dialogs and drag and drop rely on.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Form window = new Form { Text = "Example", ClientSize = new Size(260, 600) };
            // The argument count must match exactly, so for example "pane" with three values falls
            // through to the usage message.
            if (args.Length == 4 && args[0] == "pane")
            {
                // The settings must exist before the pane is constructed; the pane tests show that
                // constructing it without this key throws a NullReferenceException.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\VB and VBA Program Settings\Alrilia\Config");
                key.SetValue("Host", args[1]);
                key.SetValue("Username", args[2]);
                key.SetValue("Password", args[3]);
                key.Close();
                InspectorPane.InspectorPane pane = new InspectorPane.InspectorPane { Dock = DockStyle.Fill };
                // The Add handlers receive an e-mail address or an item id; the New handlers,
                // raised for a group's placeholder node, receive nothing.
                pane.AddContact += email => Console.WriteLine("AddContact " + email);
                pane.AddMailingList += id => Console.WriteLine("AddMailingList " + id);
                pane.AddTemplate += id => Console.WriteLine("AddTemplate " + id);
                pane.AddParagraph += id => Console.WriteLine("AddParagraph " + id);
                pane.AddLink += id => Console.WriteLine("AddLink " + id);
                pane.AddAttachment += id => Console.WriteLine("AddAttachment " + id);
                pane.AddGraphics += id => Console.WriteLine("AddGraphics " + id);
                pane.NewTemplate += () => Console.WriteLine("NewTemplate");
                pane.NewParagraph += () => Console.WriteLine("NewParagraph");
                pane.NewLink += () => Console.WriteLine("NewLink");
                pane.NewAttachment += () => Console.WriteLine("NewAttachment");
                pane.NewGraphic += () => Console.WriteLine("NewGraphic");
                window.Controls.Add(pane);
            }
            else if (args.Length == 2 && args[0] == "message")
            {
                // Waiting for Shown means the owner window is on screen and its handle exists, so
                // the box opens modally over it.
                window.Shown += delegate
                {
                    // The result is the number of the pressed button, for example 6 for Yes and 7
                    // for No.
                    Console.WriteLine(new Dorvinia.MessageBox().Show(window.Handle.ToInt32(), args[1], "Example",
                        (int)MessageBoxButtons.YesNo, (int)MessageBoxIcon.Question, (int)MessageBoxDefaultButton.Button1));
                    // Closing the only window ends Application.Run, so Main goes on to return 0.
                    window.Close();
                };
            }
            else if (args.Length == 3 && args[0] == "upload")
            {
                Dorvinia.Upload upload = new Dorvinia.Upload();
                // The window closes only when the upload reports completion, so a refused upload
                // leaves it open until the user closes it.
                upload.UploadComplete += delegate
                {
                    Console.WriteLine("UploadComplete");
                    window.Close();
                };
                // UploadFile returns before the transfer finishes; its result only says whether
                // the upload could start.
                window.Shown += delegate { Console.WriteLine("UploadFile returned " + upload.UploadFile(args[1], args[2], window.Handle.ToInt32())); };
            }
            else
            {
                Console.Error.WriteLine("usage: Example.exe pane HOST USER PASSWORD | message TEXT | upload FILE URL");
                return 2;
            }
            // Application.Run blocks until the window is closed.
            Application.Run(window);
            return 0;
        }
    }
}

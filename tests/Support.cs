using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// Windows Forms under Mono must stay on one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Support
    {
        const string ConfigKey = @"Software\VB and VBA Program Settings\Alrilia\Config";

        /// <summary>Saves the settings the pane reads, as the host's setup does.</summary>
        public static void SaveSettings(string host, string password)
        {
            RegistryKey key = Registry.CurrentUser.CreateSubKey(ConfigKey);
            key.SetValue("Host", host);
            key.SetValue("Username", "demo");
            key.SetValue("Password", password);
            key.Close();
        }

        public static void DeleteSettings()
        {
            Registry.CurrentUser.DeleteSubKeyTree(ConfigKey, false);
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs the message loop until done() holds or the time is up.</summary>
        public static bool Pump(Func<bool> done, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        /// <summary>
        /// Runs action and answers every message box it shows as a user would, waiting up to
        /// seconds for a box that comes later, or until done() holds; returns the boxes' texts.
        /// </summary>
        public static List<string> Answering(DialogResult answer, Action action, double seconds = 0.2, Func<bool> done = null)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.DialogResult == DialogResult.None).ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.DialogResult = answer;
                }
            };
            timer.Start();
            try
            {
                action();
                Pump(() => texts.Count > 0 || (done != null && done()), seconds);
            }
            finally { timer.Dispose(); }
            return texts;
        }
    }

    /// <summary>The stand-in server of stubs/, started on a free port for one test.</summary>
    sealed class StubServer : IDisposable
    {
        readonly Process process;
        public readonly string Host;

        public StubServer()
        {
            int port = Support.FreePort();
            Host = "localhost:" + port;
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "content_server.py"))) { dir = Path.GetDirectoryName(dir); }
            process = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(dir, "stubs", "content_server.py") + "\" --port " + port + " --user demo --password demo")
            { UseShellExecute = false, RedirectStandardOutput = true });
            process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>A window holding an InspectorPane as the host makes it, recording the pane's events.</summary>
    sealed class PaneHost : IDisposable
    {
        readonly Form form = new Form { ClientSize = new Size(260, 1000) };
        public readonly InspectorPane.InspectorPane Pane;
        public readonly List<string> Events = new List<string>();

        public PaneHost(string host, string password = "demo")
        {
            Support.SaveSettings(host, password);
            Pane = new InspectorPane.InspectorPane { Dock = DockStyle.Fill };
            Pane.AddContact += email => Events.Add("AddContact " + email);
            Pane.AddMailingList += id => Events.Add("AddMailingList " + id);
            Pane.AddTemplate += id => Events.Add("AddTemplate " + id);
            Pane.AddParagraph += id => Events.Add("AddParagraph " + id);
            Pane.AddLink += id => Events.Add("AddLink " + id);
            Pane.AddAttachment += id => Events.Add("AddAttachment " + id);
            Pane.AddGraphics += id => Events.Add("AddGraphics " + id);
            Pane.NewTemplate += () => Events.Add("NewTemplate");
            Pane.NewParagraph += () => Events.Add("NewParagraph");
            Pane.NewLink += () => Events.Add("NewLink");
            Pane.NewAttachment += () => Events.Add("NewAttachment");
            Pane.NewGraphic += () => Events.Add("NewGraphic");
            form.Controls.Add(Pane);
            form.Show();
            Application.DoEvents();
        }

        public TreeView Contacts { get { return Tree("treeContacts"); } }
        public TreeView Content { get { return Tree("treeContent"); } }

        TreeView Tree(string name)
        {
            return (TreeView)typeof(InspectorPane.InspectorPane).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Pane);
        }

        /// <summary>Expands a root, and the child of it named, as a click on the plus sign does.</summary>
        public static TreeNode Expand(TreeView tree, string root, string child = null)
        {
            TreeNode node = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == root);
            node.Expand();
            if (child != null)
            {
                node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == child);
                node.Expand();
            }
            return node;
        }

        /// <summary>The children of a node as "text:image|text:image...".</summary>
        public static string Shown(TreeNode node)
        {
            return string.Join("|", node.Nodes.Cast<TreeNode>().Select(n => n.Text + ":" + n.ImageIndex));
        }

        /// <summary>Calls one of the tree's protected On... methods, as the tree does on input.</summary>
        public static void Raise(TreeView tree, string method, EventArgs e)
        {
            typeof(TreeView).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { e });
        }

        public static void DoubleClick(TreeNode node)
        {
            node.EnsureVisible();
            Rectangle at = node.Bounds;
            Raise(node.TreeView, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, at.X + at.Width / 2, at.Y + at.Height / 2, 0));
        }

        public static void KeyUp(TreeNode node, Keys key)
        {
            node.TreeView.SelectedNode = node;
            Raise(node.TreeView, "OnKeyUp", new KeyEventArgs(key));
        }

        /// <summary>
        /// A label edit in the tree's own edit box, from start to end: false when the pane refuses
        /// to start it. Message boxes shown meanwhile are answered.
        /// </summary>
        public static bool Rename(TreeNode node, string label)
        {
            bool started = false;
            Support.Answering(DialogResult.OK, () =>
            {
                node.BeginEdit();
                started = node.IsEditing;
                if (!started) { return; }
                ((TextBox)typeof(TreeView).GetField("edit_text_box", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(node.TreeView)).Text = label;
                node.EndEdit(false);
            });
            return started;
        }

        public void Dispose()
        {
            form.Dispose();
        }
    }
}

/*
 * A Windows Forms user control that shows two lazily loaded trees, one for contacts and mailing
 * lists and one for a content library, backed by a web server whose host and credentials come from
 * the current user's registry. The constructor wires the handlers and adds fixed root nodes, each
 * with an "[ Add New ]" placeholder child. Expanding a root posts a form to ws_getdata.asp through
 * getSSData, and AddChildren or AddContentChildren turns each XML row into a node whose Tag holds
 * the row's integer id. Renames, deletes and HTML drops post changes back to the server, and
 * double-clicks raise the public events so the host can act on the chosen item.
 */
using System;
using System.Drawing;
using System.Net;
using System.IO;
using System.Collections.Specialized;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Web;
using System.Runtime.InteropServices;


namespace InspectorPane
{
    [ComSourceInterfaces(typeof(ButtonEvents))]
    public partial class InspectorPane : System.Windows.Forms.UserControl
    {
        #region "SendMessage, FindWindow... API interop"
        private const int EM_LIMITTEXT = 0x00C5;
        /// <summary>
        /// P/Invoke declarations for user32; window handles are passed as int, so callers convert
        /// with IntPtr.ToInt32.
        /// </summary>
        public class Win32
        {
            public const int WM_SYSCOMMAND = 0x112;
            /// <summary>
            /// Sent to the tree's label edit box to replace the text the user starts editing.
            /// </summary>
            public const int WM_SETTEXT = 0xC;

            public const int SC_CLOSE = 0xF060;


            [DllImport("user32.dll", EntryPoint = "FindWindow")]
            public static extern int FindWindow(String lpClassName, String lpWindowName);

            /// <summary>
            /// Used with TVM_GETEDITCONTROL to obtain the handle of the edit box a tree view opens
            /// for label editing.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "SendMessage")]
            public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);

            /// <summary>
            /// ANSI SendMessage whose lParam is marshalled as a string, so WM_SETTEXT can put new
            /// text into that edit box.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "SendMessageA", CharSet = CharSet.Ansi)]
            public static extern int SendMessageSetText(int hWnd, int Msg, int wParam,
                [In] string windowText);
        }
        const int TV_FIRST = 0x1100;
        /// <summary>
        /// Win32 tree-view message (0x1100 + 15) that returns the handle of the label edit control,
        /// or zero when no edit is active.
        /// </summary>
        const int TVM_GETEDITCONTROL = (TV_FIRST + 15);
        #endregion
        /// <summary>
        /// Raised from the double-click handlers: AddContact gets the node text, AddMailingList and
        /// the Add* content events get the node's integer id, and the New* events take no
        /// arguments.
        /// </summary>
        public event AddContactDelegate AddContact;
        public event AddMailingListDelegate AddMailingList;
        public event AddTemplateDelegate AddTemplate;
        public event AddParagraphDelegate AddParagraph;
        public event AddLinkDelegate AddLink;
        public event AddAttachmentDelegate AddAttachment;
        public event AddGraphicsDelegate AddGraphics;
        public event NewTemplateDelegate NewTemplate;
        public event NewParagraphDelegate NewParagraph;
        public event NewLinkDelegate NewLink;
        public event NewAttachmentDelegate NewAttachment;
        public event NewGraphicDelegate NewGraphic;

        /// <summary>
        /// Set once in the constructor; every request URL is built from Host, and uname and pword
        /// go with each request as form fields.
        /// </summary>
        string Host = "";
        string uname = "";
        string pword = "";
        /// <summary>
        /// Carries the " [n]" suffix of a mailing list from BeforeLabelEdit to AfterLabelEdit, so
        /// the count survives a rename the user makes on the bare name.
        /// </summary>
        string list_count = "";

        /// <summary>
        /// Constructor: Get settings from the Registry, add events as necessary
        /// </summary>
        public InspectorPane()
        {
            // Must run first, because the trees and image lists handled below are created here.
            InitializeComponent();
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
            // The key is opened writable but only read. It must exist and hold all three values:
            // OpenSubKey returns null for a missing key and GetValue null for a missing value, so
            // either makes the next lines throw and the control is not constructed.
            key = key.OpenSubKey(@"Software\VB and VBA Program Settings\Alrilia\Config", true);
            Host = key.GetValue("Host").ToString();
            uname = key.GetValue("Username").ToString();
            pword = key.GetValue("Password").ToString();

            //Set initial events for all trees
            treeContacts.BeforeExpand += new TreeViewCancelEventHandler(this.treeContacts_BeforeExpand);
            // Both trees share the label-edit and KeyUp handlers, which tell the trees apart by
            // the node's parent text.
            treeContacts.MouseDoubleClick += new MouseEventHandler(this.treeContacts_MouseDoubleClick);
            treeContacts.BeforeLabelEdit += new NodeLabelEditEventHandler(this.tree_BeforeLabelEdit);
            treeContacts.AfterLabelEdit += new NodeLabelEditEventHandler(this.tree_AfterLabelEdit);
            treeContacts.KeyUp += new KeyEventHandler(this.tree_KeyUp);
            treeContacts.Nodes.Clear();
            //Add roots to the Contacts Tree
            AddRoot(treeContacts, "Mailing Lists", 14, 27);
            AddRoot(treeContacts, "Recently Added Contacts", 29, 28);
            AddRoot(treeContacts, "All Contacts", 13, 28);
            AddRoot(treeContacts, "Categories", 12, 28);

            // Only the content tree takes drops; the designer sets its AllowDrop.
            treeContent.BeforeExpand += new TreeViewCancelEventHandler(this.treeContent_BeforeExpand);
            treeContent.MouseDoubleClick += new MouseEventHandler(this.treeContent_MouseDoubleClick);
            treeContent.BeforeLabelEdit += new NodeLabelEditEventHandler(this.tree_BeforeLabelEdit);
            treeContent.AfterLabelEdit += new NodeLabelEditEventHandler(this.tree_AfterLabelEdit);
            treeContent.KeyUp += new KeyEventHandler(this.tree_KeyUp);
            treeContent.DragDrop += new DragEventHandler(this.treeContent_DragDrop);
            treeContent.DragEnter += new DragEventHandler(this.treeContent_DragEnter);
            treeContent.ItemDrag += new ItemDragEventHandler(this.treeContent_ItemDrag);
            //Add roots to the Content Tree
            treeContent.Nodes.Clear();
            // Content children take the root's image index plus one in AddContentChildren, so
            // Templates at 1 gives children image 2 and Graphics at 9 gives image 10.
            AddRoot(treeContent, "Templates", 1, 15);
            AddRoot(treeContent, "Paragraphs", 3, 16);
            AddRoot(treeContent, "Links", 5, 17);
            AddRoot(treeContent, "Attachments", 7, 18);
            AddRoot(treeContent, "Graphics", 9, 19);

        }

        /// <summary>
        /// Handler for Tree Node KeyUp: Delete Node on Delete key
        /// </summary>
        private void tree_KeyUp(object sender, KeyEventArgs e)
        {
            // The sender decides which tree is acted on, since both trees route KeyUp here.
            TreeView t = (TreeView)sender;
            if (t.SelectedNode != null)
            {
                if (!t.SelectedNode.IsEditing)
                {
                    // Tag is tested before Level and Parent. A contact under a category node has
                    // the category name as parent text, so it passes this test and falls to the
                    // contact branch below.
                    if (t.SelectedNode.Nodes.Count == 0 && t.SelectedNode.Tag != null && t.SelectedNode.Level > 0 && t.SelectedNode.Parent.Text != "Categories")
                    {
                        // Only an item leaf that is not being edited can be deleted, so group nodes
                        // with loaded children, roots, categories and the "[ Add New ]" placeholders,
                        // whose Tag is null, are never sent.
                        if ((e.KeyCode == Keys.Delete) && (DialogResult.Yes == MessageBox.Show("Are you sure you want to delete \"" + t.SelectedNode.Text + "\"", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)))
                        {
                            // Every delete posts username and password plus a list_type action and
                            // the id field that action expects.
                            WebClient wc = new WebClient();
                            NameValueCollection vals = new NameValueCollection();
                            vals.Add("username", uname);
                            vals.Add("password", pword);

                            // Paragraphs and Templates share delete_template with t_id, just as
                            // they share pop_save_template when renamed.
                            if (t.SelectedNode.Parent.Text == "Paragraphs" | t.SelectedNode.Parent.Text == "Templates")
                            {
                                vals.Add("list_type", "delete_template");
                                vals.Add("t_id", t.SelectedNode.Tag.ToString());
                            }
                            else if (t.SelectedNode.Parent.Text == "Links" | t.SelectedNode.Parent.Text == "Attachments")
                            {
                                vals.Add("list_type", "delete_action");
                                vals.Add("a_id", t.SelectedNode.Tag.ToString());
                            }
                            else if (t.SelectedNode.Parent.Text == "Graphics")
                            {
                                vals.Add("list_type", "delete_image");
                                vals.Add("i_id", t.SelectedNode.Tag.ToString());
                            }
                            else if (t.SelectedNode.Parent.Text == "Mailing Lists")
                            {
                                vals.Add("list_type", "delete_list");
                                vals.Add("l_id", t.SelectedNode.Tag.ToString());
                            }
                            else
                            { //Delete contact
                                vals.Add("list_type", "delete_contact");
                                vals.Add("c_id", t.SelectedNode.Tag.ToString());
                            }

                            // UploadValues blocks until the server answers. If it throws, the error is
                            // shown and the node below is not removed.
                            try
                            {
                                // The response body is not inspected; only an exception counts as
                                // failure.
                                wc.UploadValues(new Uri("https://" + Host + "/ssv3/_ol/ws_getdata.asp"), "POST", vals);
                            }
                            catch (Exception err) { MessageBox.Show(err.Message); return; }
                            finally { wc.Dispose(); }
                            
                            wc = null;
                            // Reached only after the upload returned, so the tree and server stay
                            // in step on errors.
                            t.SelectedNode.Remove();
                        }
                    }
                }
            }
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Decides whether an edit may start and, for mailing lists, strips the count from the text
        /// the user edits.
        /// </summary>
        private void tree_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                // A root or a node with children is never renamed, and a root has no Parent for the
                // later tests. In the next test & binds tighter than |, so it reads: parent is none
                // of the six groups, or the node is the placeholder.
                if (e.Node.Nodes.Count > 0 | e.Node.Level == 0) { e.CancelEdit = true; return; }

                //can only rename lowest-level templates, links, attachments, images, mailing lists
                if ((e.Node.Parent.Text != "Paragraphs") &
                    (e.Node.Parent.Text != "Templates") &
                    (e.Node.Parent.Text != "Links") &
                    (e.Node.Parent.Text != "Attachments") &
                    (e.Node.Parent.Text != "Graphics") &
                    (e.Node.Parent.Text != "Mailing Lists") |
                    (e.Node.Text == "[ Add New ]"))
                {
                    // Cancels without returning, so the mailing-list step below still runs for
                    // nodes under Mailing Lists.
                    e.CancelEdit = true;
                }

                if (e.Node.Parent.Text == "Mailing Lists")
                { //treat renaming mailing lists slightly different because of the count
                    // For "Customers [42]" LastIndexOf(" [") finds the last bracket, giving
                    // list_count " [42]" and list_name "Customers"; Replace removes every
                    // occurrence of that suffix.
                    list_count = e.Node.Text.Substring(e.Node.Text.LastIndexOf(" ["));
                    string list_name = e.Node.Text.Replace(list_count, "");
                    // Asks treeContacts directly, since only that tree holds Mailing Lists; the
                    // edit box exists at this point because the edit is starting.
                    int editHandle = Win32.SendMessage(treeContacts.Handle.ToInt32(), TVM_GETEDITCONTROL, 0, 0);
                    // Puts the bare name into the edit box, so the label the user confirms carries
                    // no count.
                    Win32.SendMessageSetText(editHandle, Win32.WM_SETTEXT, 0, list_name);
                }
            }
            catch (Exception err) { MessageBox.Show(err.Message); }
        }


        /// <summary>
        /// Sends a confirmed rename to the server; the endpoint and field names depend on the
        /// parent group.
        /// </summary>
        private void tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            try
            {
                // e.Label is null when the user cancels or leaves the text unchanged, so nothing
                // is sent then; only leaves are renamed.
                if (e.Node.Nodes.Count == 0 & e.Label != null)
                {
                    HttpWebRequest req;
                    string reqString;
                    if (e.Node.Parent.Text == "Paragraphs" | e.Node.Parent.Text == "Templates")
                    {
                        // Template and paragraph names are saved through the template page with
                        // changename=1 and the id in tid.
                        req = (HttpWebRequest)WebRequest.Create("https://" + Host + "/ssv3/_gui/pop_save_template.asp");
                        reqString = "changename=1&tid=" + e.Node.Tag + "&template_name=" + HttpUtility.UrlEncode(e.Label) + "&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword);
                    }
                    else if (e.Node.Parent.Text == "Links" | e.Node.Parent.Text == "Attachments")
                    {
                        MessageBox.Show(e.Label);
                        req = (HttpWebRequest)WebRequest.Create("https://" + Host + "/ssv3/_ol/ws_getdata.asp");
                        reqString = "list_type=update_action_name&a_id=" + e.Node.Tag + "&a_name=" + HttpUtility.UrlEncode(e.Label) + "&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword);
                    }
                    else if (e.Node.Parent.Text == "Graphics")
                    {
                        req = (HttpWebRequest)WebRequest.Create("https://" + Host + "/ssv3/_ol/ws_getdata.asp");
                        reqString = "list_type=update_image_name&i_id=" + e.Node.Tag + "&i_name=" + HttpUtility.UrlEncode(e.Label) + "&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword);
                    }
                    else if (e.Node.Parent.Text == "Mailing Lists")
                    { //treat renaming mailing lists slightly different because of the count
                        // The edit is cancelled so the tree does not store the bare label; the
                        // text is set by hand instead, e.g. "Clients" + " [42]" gives "Clients
                        // [42]", while the server only gets "Clients".
                        e.CancelEdit = true;
                        e.Node.Text = e.Label + list_count;

                        req = (HttpWebRequest)WebRequest.Create("https://" + Host + "/ssv3/_ol/ws_getdata.asp");
                        reqString = "list_type=update_list_name&l_id=" + e.Node.Tag + "&l_name=" + HttpUtility.UrlEncode(e.Label) + "&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword);
                    }
                    else
                    {
                        //not a valid label option (root or third level)
                        return;
                    }

                    // Set values for the request back
                    req.ContentType = "application/x-www-form-urlencoded";
                    req.Method = "POST";
                    // Timeout is in milliseconds, so a request waits at most 10 seconds for a
                    // response.
                    req.Timeout = 10000;

                    // ASCII is enough because the text values are UrlEncoded and the ids are
                    // integers.
                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes(reqString);
                    // Must equal the number of bytes written to the request stream below.
                    req.ContentLength = bytes.Length;
                    req.AllowAutoRedirect = true;
                    // A new empty container per request, so no cookies carry over between calls.
                    req.CookieContainer = new CookieContainer();
                    Stream os = req.GetRequestStream();
                    os.Write(bytes, 0, bytes.Length);
                    os.Close();

                    // Make the request
                    WebResponse resp = req.GetResponse();
                    // The body is not read; a failing HTTP status surfaces as a WebException from
                    // GetResponse and lands in the catch.
                    resp.Close();

                    req = null;
                    resp = null;
                    os = null;
                }
            }
            catch (Exception err) { MessageBox.Show(err.Message); }
        }

        /// <summary>
        /// Handler for Content Tree Drag and Drop
        /// </summary>
        private void treeContent_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Starts a copy drag with the dragged TreeNode itself as data.
            DoDragDrop(e.Item, DragDropEffects.Copy);
        }
        private void treeContent_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts any data on entry; filtering by format happens in DragDrop.
            e.Effect = DragDropEffects.Copy;
        }
        private void treeContent_DragDrop(object sender, DragEventArgs e)
        {
            // Only HTML drops are handled, so a dragged TreeNode dropped back on the tree does
            // nothing.
            if (e.Data.GetDataPresent(DataFormats.Html, false))
            {
                string htmlFromClipboard = getHtmlFragment(e.Data.GetData(DataFormats.Html).ToString());
                WebClient wc = new WebClient();
                NameValueCollection vals = new NameValueCollection();
                // Built from the current time in the current culture; the same string is used
                // below to find the new node after the reload.
                string newName = "Paragraph " + DateTime.Now.ToString();
                vals.Add("return_tid", "true");
                vals.Add("owner_id", "0");
                vals.Add("template_type", "2");
                vals.Add("template_name", newName);
                vals.Add("template", htmlFromClipboard);
                vals.Add("username", uname);
                vals.Add("password", pword);
                try
                {
                    // The server's answer is ignored; the new node is found again by reloading the
                    // group.
                    wc.UploadValues(new Uri("https://" + Host + "/ssv3/_gui/pop_save_template.asp"), "POST", vals);
                }
                catch (Exception err) { MessageBox.Show(err.Message); return; }
                finally { wc.Dispose(); }
                
                wc = null;
                // Looks up the Paragraphs root by its text, because the new item is shown there.
                for (int i = 0; i < treeContent.Nodes.Count; i++)
                {
                    if (treeContent.Nodes[i].Text == "Paragraphs")
                    {

                        // Rebuilds the root as AddRoot left it: collapse, clear, one placeholder,
                        // and Tag "" so the Tag != Text test in treeContent_BeforeExpand reloads
                        // from the server.
                        treeContent.Nodes[i].Collapse();
                        treeContent.Nodes[i].Nodes.Clear();
                        TreeNode AddNewNode = treeContent.Nodes[i].Nodes.Add("", "[ Add New ]", 4, 4);
                        AddNewNode.ForeColor = Color.Blue;
                        AddNewNode.NodeFont = new Font("Tahoma", 8, FontStyle.Underline | FontStyle.Bold);
                        AddNewNode = null;
                        treeContent.Nodes[i].Tag = "";
                        // Expand raises BeforeExpand, which fetches the paragraphs before this
                        // call returns, so the loop below sees the fresh children.
                        treeContent.Nodes[i].Expand();

                        // The first child whose text equals newName is selected and put into label
                        // edit, so the user can rename the new paragraph at once.
                        for (int ii = 0; ii < treeContent.Nodes[i].Nodes.Count; ii++)
                        {
                            if (treeContent.Nodes[i].Nodes[ii].Text == newName)
                            {
                                treeContent.Nodes[i].Nodes[ii].EnsureVisible();
                                treeContent.SelectedNode = treeContent.Nodes[i].Nodes[ii];
                                treeContent.Nodes[i].Nodes[ii].BeginEdit();
                                return;
                            }
                        }
                        // Stops after the Paragraphs root whether or not the new name was found.
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// The HTML clipboard format starts with a header whose StartFragment and EndFragment lines
        /// give offsets of the copied fragment in bytes of its UTF-8 form. Example:
        /// StartFragment:0000000150 and EndFragment:0000000200 return the 50 bytes from offset 150,
        /// decoded. A missing line leaves the group empty and int.Parse throws FormatException.
        /// </summary>
        private string getHtmlFragment(string clipboardHtml)
        {
            // Multiline makes ^ match at each line start, so the header lines are found wherever
            // they sit in the header.
            int start = int.Parse(System.Text.RegularExpressions.Regex.Match(clipboardHtml,
                            "^StartFragment:(\\d+)", System.Text.RegularExpressions.RegexOptions.Multiline).Groups[1].Value);
            int end = int.Parse(System.Text.RegularExpressions.Regex.Match(clipboardHtml,
                            "^EndFragment:(\\d+)", System.Text.RegularExpressions.RegexOptions.Multiline).Groups[1].Value);
            // The offsets count UTF-8 bytes, so the whole string is encoded first; slicing the
            // string by characters would shift on any non-ASCII text before the fragment.
            byte[] bytes = Encoding.UTF8.GetBytes(clipboardHtml);
            return Encoding.UTF8.GetString(bytes, start, end - start);
        }

        /// <summary>
        /// Expand the Trees as children are requested
        /// </summary>
        private void treeContent_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Roots start with Tag "" and get Tag = Text once loaded, so each group is fetched
            // only on its first expand. Leaves hold an integer Tag but have no children, so they
            // never reach this.
            try
            {
                if (e.Node.Tag.ToString() != e.Node.Text)
                {
                    switch (e.Node.Text)
                    {

                        case "Templates":
                            // Each group posts its own list_type; children get the root's image
                            // index plus one.
                            AddContentChildren(e.Node, "list_type=templates&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword), (e.Node.ImageIndex + 1));
                            break;
                        case "Paragraphs":
                            AddContentChildren(e.Node, "list_type=paragraphs&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword), (e.Node.ImageIndex + 1));
                            break;
                        case "Links":
                            AddContentChildren(e.Node, "list_type=links&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword), (e.Node.ImageIndex + 1));
                            break;
                        case "Attachments":
                            AddContentChildren(e.Node, "list_type=attachments&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword), (e.Node.ImageIndex + 1));
                            break;
                        case "Graphics":
                            AddContentChildren(e.Node, "list_type=images&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword), (e.Node.ImageIndex + 1));
                            break;
                        default:
                            break;
                    }
                    // Not reached when getSSData throws, since the exception skips it, so the next
                    // expand retries; the catch resets the cursor left as WaitCursor by the
                    // loader.
                    e.Node.Tag = e.Node.Text;
                }
            }
            catch (Exception err) { this.Cursor = Cursors.Default; MessageBox.Show(err.Message); }
        }

        /// <summary>
        /// Like the content handler, but category nodes are loaded here too: their Tag holds an
        /// integer id until their first expand.
        /// </summary>
        private void treeContacts_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (e.Node.Tag.ToString() != e.Node.Text)
                {
                    switch (e.Node.Text)
                    {
                        case "Mailing Lists":
                            AddChildren(e.Node, "list_type=mailinglists&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword));
                            break;
                        case "Recently Added Contacts":
                            AddChildren(e.Node, "list_type=recentlyadded&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword));
                            break;
                        case "All Contacts":
                            AddChildren(e.Node, "list_type=allcontacts&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword));
                            break;
                        case "Categories":
                            // Clears the placeholder so only server categories remain.
                            e.Node.Nodes.Clear();
                            AddChildren(e.Node, "list_type=activecategories&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword));
                            break;
                        default: //add contacts with the category branch
                            // Removes the dummy child added by AddChildren before the category's
                            // contacts are loaded.
                            e.Node.Nodes.Clear();
                            // Uses the category id still in Tag; the assignment below overwrites
                            // it with the name, which also stops later reloads.
                            AddChildren(e.Node, "list_type=catcontacts&cat_id=" + Convert.ToInt32(e.Node.Tag) + "&username=" + HttpUtility.UrlEncode(uname) + "&password=" + HttpUtility.UrlEncode(pword));
                            break;
                    }

                    e.Node.Tag = e.Node.Text;
                }
            }
            catch (Exception err) { this.Cursor = Cursors.Default; MessageBox.Show(err.Message); }
        }

        /// <summary>
        /// Generate the "children" nodes of an existing node
        /// </summary>
        private void AddContentChildren(TreeNode node, string url, int image)
        {
            // getSSData is called outside the try, so a network or XML error leaves the wait
            // cursor for the caller's catch to reset.
            this.Cursor = Cursors.WaitCursor;
            XmlNodeList dataFromSS = getSSData(url);
            try
            {
                for (int i = 0; i < dataFromSS.Count; i++)
                {
                    // Each row must have at least two children: item 0 is parsed as the integer id
                    // and item 1 becomes the node text.
                    if (dataFromSS.Count > 0 && dataFromSS.Item(i).ChildNodes.Count > 1)
                    { //catches an empty xml file where the root returns as a child (!)
                        if (node.Text == "Attachments")
                        {
                            TreeNode newNode;
                            // EndsWith is case-sensitive here, so "report.pdf" gets image 22 while
                            // "REPORT.PDF" falls to the group's default image.
                            if (dataFromSS.Item(i).ChildNodes.Item(1).InnerText.EndsWith(".pdf"))
                            {
                                newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, 22, 22);
                            }
                            else if (dataFromSS.Item(i).ChildNodes.Item(1).InnerText.EndsWith(".doc"))
                            {
                                newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, 20, 20);
                            }
                            else if (dataFromSS.Item(i).ChildNodes.Item(1).InnerText.EndsWith(".xls"))
                            {
                                newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, 21, 21);
                            }
                            else if (dataFromSS.Item(i).ChildNodes.Item(1).InnerText.EndsWith(".swf"))
                            {
                                newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, 23, 23);
                            }
                            else if (dataFromSS.Item(i).ChildNodes.Item(1).InnerText.EndsWith(".ppt"))
                            {
                                newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, 24, 24);
                            }
                            else
                            {
                                newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, image, image);
                            }
                            // The integer id in Tag is what the delete, rename and double-click
                            // handlers send back.
                            newNode.Tag = Convert.ToInt32(dataFromSS.Item(i).ChildNodes.Item(0).InnerText);
                        }
                        else
                        {
                            TreeNode newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, image, image);
                            newNode.Tag = Convert.ToInt32(dataFromSS.Item(i).ChildNodes.Item(0).InnerText);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message + " " + err.Source);
            }
            this.Cursor = Cursors.Default;
            dataFromSS = null;
        }
        /// <summary>
        /// Loads contact-tree children; the image and text depend on the group and on whether the
        /// row has a third column.
        /// </summary>
        private void AddChildren(TreeNode node, string url)
        {
            this.Cursor = Cursors.WaitCursor;
            XmlNodeList dataFromSS = getSSData(url);
            try
            {
                for (int i = 0; i < dataFromSS.Count; i++)
                {
                    if (dataFromSS.Count > 0 && dataFromSS.Item(i).ChildNodes.Count > 1)
                    { //catches an empty xml file where the root returns as a child (!)
                        if (node.Text == "Categories" & i == 0) { node.Nodes.Clear(); }

                        int imageIndex;
                        TreeNode newNode;
                        // With a third column, a mailing list shows it in brackets, e.g. "Clients"
                        // and "42" give "Clients [42]" with image 15, while other groups use it as
                        // an image offset, e.g. 3 gives image 18.
                        if (dataFromSS.Item(i).ChildNodes.Count > 2)
                        { //contains contact count in list children
                            if (node.Text == "Mailing Lists")
                            { //don't do anything to the image
                                newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText + " [" + dataFromSS.Item(i).ChildNodes.Item(2).InnerText + "]", 15, 15);
                            }
                            else
                            {
                                imageIndex = Convert.ToInt32(dataFromSS.Item(i).ChildNodes.Item(2).InnerText) + 15;
                                newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, imageIndex, imageIndex);
                            }
                        }
                        else if (node.Text == "Categories")
                        {
                            // In Categories the row's id is also its image index, e.g. id 5 shows
                            // image 5.
                            imageIndex = Convert.ToInt32(dataFromSS.Item(i).ChildNodes.Item(0).InnerText);
                            newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, imageIndex, imageIndex);
                        }
                        else
                        { //no count
                            // Two-column rows outside Categories all get image 1.
                            newNode = node.Nodes.Add("", dataFromSS.Item(i).ChildNodes.Item(1).InnerText, 1, 1);
                        }
                        newNode.Tag = Convert.ToInt32(dataFromSS.Item(i).ChildNodes.Item(0).InnerText);
                        if (node.Text == "Categories")
                        { //add a dummy node for expander goodness
                            // The dummy child gives a category an expand button, so BeforeExpand
                            // fires and loads its contacts; its Tag stays null.
                            newNode.Nodes.Add("", "[ Add New ]", 0);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message + " " + err.Source);
            }
            this.Cursor = Cursors.Default;
            dataFromSS = null;
        }

        /// <summary>
        /// Add root nodes with a "[ Add New ]" subnode
        /// </summary>
        private TreeNode AddRoot(TreeView t, string Caption, int Icon, int SubIcon)
        {
            // Tag "" differs from the caption, which marks the root as not loaded yet for the
            // BeforeExpand handlers.
            TreeNode parentNode = t.Nodes.Add("", Caption, Icon, Icon);
            parentNode.Tag = "";

            // The placeholder gives the root an expand button and is the node whose double-click
            // raises a New* event; its null Tag keeps it out of tree_KeyUp deletes.
            TreeNode AddNewNode = parentNode.Nodes.Add("", "[ Add New ]", SubIcon, SubIcon);
            AddNewNode.ForeColor = Color.Blue;
            AddNewNode.NodeFont = new Font("Tahoma", 8, FontStyle.Underline);
            AddNewNode = null;
            return parentNode;
        }

        /// <summary>
        /// returns a collection of XMLNodes that correspond to the request
        /// </summary>
        private XmlNodeList getSSData(string req)
        {
            // Create the request
            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create("https://" + Host + "/ssv3/_ol/ws_getdata.asp");
            // Set values for the request back
            wr.ContentType = "application/x-www-form-urlencoded";
            wr.Method = "POST";
            wr.Timeout = 10000;

            // The caller must pass a form body that is already UrlEncoded, since it is sent as
            // ASCII with no further encoding.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(req);
            wr.ContentLength = bytes.Length;
            wr.AllowAutoRedirect = true;
            wr.CookieContainer = new CookieContainer();
            Stream os = wr.GetRequestStream();
            os.Write(bytes, 0, bytes.Length);
            os.Close();

            // Make the request
            WebResponse resp = wr.GetResponse();
            Stream istrm = resp.GetResponseStream();
            StreamReader reader = new StreamReader(istrm);

            XmlDocument doc = new XmlDocument();
            // A null resolver stops the XML parser from fetching any external DTD or entities.
            doc.XmlResolver = null;
            doc.LoadXml(reader.ReadToEnd());

            resp.Close();
            resp = null;
            // Expects the root element to be the document's first node and returns its child rows;
            // the list still works after doc is set to null, because the nodes keep their owner
            // document alive.
            XmlNodeList xn = doc.ChildNodes.Item(0).ChildNodes;
            doc = null;
            istrm.Close();
            istrm = null;
            reader.Close();
            reader = null;
            os = null;
            wr = null;
            return xn;
        }

        /// <summary>
        /// Double Click on the Content Tree: open editor if available
        /// </summary>
        private void treeContent_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // HitTest returns the node under the pointer, or null when the click is on empty
            // space.
            TreeNode node = treeContent.HitTest(e.Location).Node;

            if (node == null) { return; }
            if (node.Nodes.Count == 0)
            {
                // A placeholder has a null Tag, which Convert.ToInt32 turns into 0; the id is only
                // used by the update branch below.
                int id = Convert.ToInt32(node.Tag);
                if (node.Text == "[ Add New ]")
                { //Add new
                    // The placeholder under each group raises that group's New* event.
                    switch (node.Parent.Text)
                    {
                        case "Templates":
                            NewTemplate.Invoke();
                            break;
                        case "Paragraphs":
                            NewParagraph.Invoke();
                            break;
                        case "Links":
                            NewLink.Invoke();
                            break;
                        case "Attachments":
                            NewAttachment.Invoke();
                            break;
                        case "Graphics":
                            NewGraphic.Invoke();
                            break;
                    }
                }
                else
                { //update existing
                    switch (node.Parent.Text)
                    {
                        case "Templates":
                            // Templates raise their event directly, with no keystroke and no
                            // deferral.
                            AddTemplate.Invoke(id);
                            break;
                        case "Paragraphs":
                            // After the keystroke, BeginInvoke posts the event to run on the UI
                            // thread after this handler returns, not inside it.
                            SendKeys.Send("^{TAB}"); //switch to p2
                            this.BeginInvoke((MethodInvoker)delegate()
                            {
                                AddParagraph.Invoke(id);
                            });
                            break;
                        case "Links":
                            SendKeys.Send("^{TAB}"); //switch to p2
                            this.BeginInvoke((MethodInvoker)delegate()
                            {
                                AddLink.Invoke(id);
                            });
                            break;
                        case "Attachments":
                            SendKeys.Send("^{TAB}"); //switch to p2
                            this.BeginInvoke((MethodInvoker)delegate()
                            {
                                AddAttachment.Invoke(id);
                            });
                            break;
                        case "Graphics":
                            SendKeys.Send("^{TAB}"); //switch to p2
                            this.BeginInvoke((MethodInvoker)delegate()
                            {
                                AddGraphics.Invoke(id);
                            });
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Double click event for Contacts tree: open editor if available
        /// </summary>
        public void treeContacts_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The try also covers Parent access and the events, so errors here only show a
                // message box.
                TreeNode node = treeContacts.HitTest(e.Location).Node;
                if (node == null) { return; }
                if (node.Nodes.Count == 0)
                {
                    // A leaf under Categories is ignored; Mailing Lists pass the integer id, for
                    // the placeholder 0; any other parent, including a category node, passes the
                    // node text, so a placeholder sends "[ Add New ]".
                    switch (node.Parent.Text)
                    {
                        case "Categories":
                            break;
                        case "Mailing Lists":
                            AddMailingList(Convert.ToInt32(node.Tag));
                            break;
                        default:
                            AddContact(node.Text);
                            break;
                    }
                }
            }
            catch (Exception err) { MessageBox.Show(err.Message); }


        }
    }
}

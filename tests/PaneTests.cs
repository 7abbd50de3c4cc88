/*
 * Tests of InspectorPane as a host would use it, through a PaneHost. PaneHost saves the registry
 * settings, docks the pane in a shown form and records each event the pane raises. Most tests
 * start a StubServer. They reach the two private trees through reflection, fill a node by
 * expanding it and compare its children as "text:image" pairs joined by "|". Tests that delete or
 * rename open a second PaneHost on the same server, which shows that the change was stored on the
 * server and not only in the tree. Message boxes are answered through Support.Answering, whose
 * returned texts serve as evidence of what the pane reported.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class PaneTests
    {
        [Fact]
        public void PaneStartsWithItsRootsEachHoldingAddNew()
        {
            // No server listens on the free port, which shows that building the roots needs no
            // request.
            using (PaneHost host = new PaneHost("localhost:" + Support.FreePort()))
            {
                // The four contact roots must appear in exactly this order.
                Assert.Equal(new[] { "Mailing Lists", "Recently Added Contacts", "All Contacts", "Categories" }, host.Contacts.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Templates", "Paragraphs", "Links", "Attachments", "Graphics" }, host.Content.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Each root starts with exactly one child, the placeholder; Single fails on any
                // other count.
                Assert.All(host.Contacts.Nodes.Cast<TreeNode>().Concat(host.Content.Nodes.Cast<TreeNode>()),
                    root => Assert.Equal("[ Add New ]", root.Nodes.Cast<TreeNode>().Single().Text));
                // The content tree fills the table's second row, under its 20-pixel header.
                Assert.True(host.Content.Top >= 20 && host.Content.Height > 20);
            }
        }

        [Fact]
        public void PaneWithoutItsSettingsFailsToStart()
        {
            // With the settings key removed, construction fails with this specific exception.
            Support.DeleteSettings();
            Assert.Throws<NullReferenceException>(() => new InspectorPane.InspectorPane());
        }

        [Fact]
        public void ContactsTreeShowsListsContactsAndCategories()
        {
            using (StubServer server = new StubServer())
            using (PaneHost host = new PaneHost(server.Host))
            {
                // The placeholder gets image 27 and each list gets image 15; a list's text is its
                // name followed by its member count in brackets.
                Assert.Equal("[ Add New ]:27|Newsletter [4]:15|Partners [2]:15", PaneHost.Shown(PaneHost.Expand(host.Contacts, "Mailing Lists")));
                // A contact's image is 15 + its category; one without a category gets image 1.
                Assert.Equal("[ Add New ]:28|gina@example.com:1|frank@example.com:18|eve@example.com:1|dan@example.com:16|carla@example.com:17",
                    PaneHost.Shown(PaneHost.Expand(host.Contacts, "Recently Added Contacts")));
                // Only the count is checked here; the double-click test relies on this group's
                // order.
                Assert.Equal(8, PaneHost.Expand(host.Contacts, "All Contacts").Nodes.Count);
                // Categories have no placeholder, and each one's image is its own number (1 to 3).
                Assert.Equal("Customers:1|Suppliers:2|Press:3", PaneHost.Shown(PaneHost.Expand(host.Contacts, "Categories")));
                // Worked example: both contacts are in Customers, category 1, so their image is 15
                // + 1 = 16.
                Assert.Equal("ann@example.com:16|dan@example.com:16", PaneHost.Shown(PaneHost.Expand(host.Contacts, "Categories", "Customers")));
            }
        }

        [Fact]
        public void ContentTreeShowsEachGroupWithItsImages()
        {
            using (StubServer server = new StubServer())
            using (PaneHost host = new PaneHost(server.Host))
            {
                // The placeholders take images 15 to 19, one per group, and the items of a group
                // share a single image: 2, 4, 6 or 10.
                Assert.Equal("[ Add New ]:15|Welcome:2|Invoice reminder:2", PaneHost.Shown(PaneHost.Expand(host.Content, "Templates")));
                Assert.Equal("[ Add New ]:16|Signature:4|Opening hours:4", PaneHost.Shown(PaneHost.Expand(host.Content, "Paragraphs")));
                Assert.Equal("[ Add New ]:17|Home page:6|Price list online:6", PaneHost.Shown(PaneHost.Expand(host.Content, "Links")));
                // Attachments get their image from the file type: pdf 22, doc 20, xls 21, swf 23,
                // ppt 24 and txt 8.
                Assert.Equal("[ Add New ]:18|prices.pdf:22|offer.doc:20|figures.xls:21|intro.swf:23|slides.ppt:24|readme.txt:8",
                    PaneHost.Shown(PaneHost.Expand(host.Content, "Attachments")));
                Assert.Equal("[ Add New ]:19|logo.png:10|banner.jpg:10", PaneHost.Shown(PaneHost.Expand(host.Content, "Graphics")));
            }
        }

        [Fact]
        public void DoubleClickRaisesTheHostsEvents()
        {
            using (StubServer server = new StubServer())
            using (PaneHost host = new PaneHost(server.Host))
            {
                // The All Contacts node raises AddContact; Nodes[2] of Mailing Lists is the second
                // list, because Nodes[0] is the placeholder.
                PaneHost.DoubleClick(PaneHost.Expand(host.Contacts, "All Contacts").Nodes[3]);
                PaneHost.DoubleClick(PaneHost.Expand(host.Contacts, "Mailing Lists").Nodes[2]);
                // In each group, Nodes[0] is the placeholder and raises a New event, while
                // Nodes[1], the first item, raises an Add event with its id.
                foreach (string group in new[] { "Templates", "Paragraphs", "Links", "Attachments", "Graphics" })
                {
                    TreeNode node = PaneHost.Expand(host.Content, group);
                    PaneHost.DoubleClick(node.Nodes[0]);
                    PaneHost.DoubleClick(node.Nodes[1]);
                }
                // Twelve events are expected, 2 from contacts plus 2 for each of the 5 groups;
                // pumping allows for events that arrive through the message loop.
                Support.Pump(() => host.Events.Count == 12, 5);
                // The events are sorted because the order in which they arrive is not asserted.
                Assert.Equal(new[] { "AddAttachment 3", "AddContact carla@example.com", "AddGraphics 1", "AddLink 1", "AddMailingList 2", "AddParagraph 3",
                    "AddTemplate 1", "NewAttachment", "NewGraphic", "NewLink", "NewParagraph", "NewTemplate" }, host.Events.OrderBy(e => e));
            }
        }

        [Fact]
        public void DeleteKeyAnsweredNoKeepsTheItemAndYesDeletesItOnTheServer()
        {
            using (StubServer server = new StubServer())
            {
                using (PaneHost host = new PaneHost(server.Host))
                {
                    TreeNode welcome = PaneHost.Expand(host.Content, "Templates").Nodes[1];
                    // The confirmation text must match exactly; answering No must leave the node
                    // in place.
                    Assert.Equal(new[] { "Are you sure you want to delete \"Welcome\"" },
                        Support.Answering(DialogResult.No, () => PaneHost.KeyUp(welcome, Keys.Delete)));
                    // A node removed from its tree has a null TreeView, so this shows the node is
                    // still there.
                    Assert.NotNull(welcome.TreeView);
                    // One item comes from each deletable kind; Nodes[0] of Press is the contact
                    // with image 18 (15 + 3), the one later missing from All Contacts.
                    foreach (TreeNode node in new[] { welcome, PaneHost.Expand(host.Content, "Attachments").Nodes[1], PaneHost.Expand(host.Content, "Graphics").Nodes[1],
                        PaneHost.Expand(host.Contacts, "Mailing Lists").Nodes[2], PaneHost.Expand(host.Contacts, "Categories", "Press").Nodes[0] })
                    {
                        // Each node is deleted when the answer is Yes.
                        Support.Answering(DialogResult.Yes, () => PaneHost.KeyUp(node, Keys.Delete));
                        Assert.Null(node.TreeView);
                    }
                    // The placeholder is no item: Delete asks nothing and it stays.
                    TreeNode addNew = host.Content.Nodes[0].Nodes[0];
                    // Empty shows that no confirmation was asked.
                    Assert.Empty(Support.Answering(DialogResult.Yes, () => PaneHost.KeyUp(addNew, Keys.Delete)));
                    Assert.NotNull(addNew.TreeView);
                }
                // A new pane reloads everything from the server, so what it shows proves the
                // deletions were stored there.
                using (PaneHost host = new PaneHost(server.Host))
                {
                    Assert.Equal("[ Add New ]:15|Invoice reminder:2", PaneHost.Shown(PaneHost.Expand(host.Content, "Templates")));
                    Assert.DoesNotContain("prices.pdf", PaneHost.Shown(PaneHost.Expand(host.Content, "Attachments")));
                    Assert.Equal("[ Add New ]:19|banner.jpg:10", PaneHost.Shown(PaneHost.Expand(host.Content, "Graphics")));
                    // Partners is gone, while Newsletter keeps its count.
                    Assert.Equal("[ Add New ]:27|Newsletter [4]:15", PaneHost.Shown(PaneHost.Expand(host.Contacts, "Mailing Lists")));
                    Assert.DoesNotContain("frank@example.com", PaneHost.Shown(PaneHost.Expand(host.Contacts, "All Contacts")));
                }
            }
        }

        [Fact]
        public void DeleteOrDropWithTheServerGoneShowsTheErrorAndKeepsTheTree()
        {
            // The server is not in a using block so that it can be stopped partway through the
            // test.
            StubServer server = new StubServer();
            using (PaneHost host = new PaneHost(server.Host))
            {
                TreeNode welcome = PaneHost.Expand(host.Content, "Templates").Nodes[1];
                // The server is stopped after Expand has loaded the nodes, so the tree still holds
                // them.
                server.Dispose();
                // Two boxes appear: the confirmation, answered Yes, and then the error; the node
                // stays in the tree.
                Assert.Equal(2, Support.Answering(DialogResult.Yes, () => PaneHost.KeyUp(welcome, Keys.Delete)).Count);
                Assert.NotNull(welcome.TreeView);
                DataObject data = new DataObject(DataFormats.Html, Clipboard("<b>Dropped text</b>"));
                // The drop goes through the tree's protected OnDragDrop, as real input would;
                // without the server it ends in exactly one box.
                Assert.Single(Support.Answering(DialogResult.OK, () => PaneHost.Raise(host.Content, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy))));
            }
        }

        [Fact]
        public void RenamingStoresTheNewNameOnTheServer()
        {
            using (StubServer server = new StubServer())
            {
                using (PaneHost host = new PaneHost(server.Host))
                {
                    // Nodes[1] is each group's first item; true means the pane allowed the edit to
                    // start.
                    Assert.True(PaneHost.Rename(PaneHost.Expand(host.Content, "Paragraphs").Nodes[1], "Closing"));
                    Assert.True(PaneHost.Rename(PaneHost.Expand(host.Content, "Links").Nodes[1], "Our site"));
                    Assert.True(PaneHost.Rename(PaneHost.Expand(host.Content, "Graphics").Nodes[1], "Logo"));
                    TreeNode list = PaneHost.Expand(host.Contacts, "Mailing Lists").Nodes[1];
                    // Only the name is edited; the pane puts the member count back on, as the next
                    // assertion shows.
                    Assert.True(PaneHost.Rename(list, "News"));
                    Assert.Equal("News [4]", list.Text);
                }
                // A fresh pane confirms that each new name was stored on the server.
                using (PaneHost host = new PaneHost(server.Host))
                {
                    Assert.Equal("[ Add New ]:16|Closing:4|Opening hours:4", PaneHost.Shown(PaneHost.Expand(host.Content, "Paragraphs")));
                    Assert.Equal("[ Add New ]:17|Our site:6|Price list online:6", PaneHost.Shown(PaneHost.Expand(host.Content, "Links")));
                    Assert.Equal("[ Add New ]:19|Logo:10|banner.jpg:10", PaneHost.Shown(PaneHost.Expand(host.Content, "Graphics")));
                    Assert.Equal("[ Add New ]:27|News [4]:15|Partners [2]:15", PaneHost.Shown(PaneHost.Expand(host.Contacts, "Mailing Lists")));
                }
            }
        }

        [Fact]
        public void OnlyItemsOfTheSixGroupsCanBeRenamed()
        {
            using (StubServer server = new StubServer())
            using (PaneHost host = new PaneHost(server.Host))
            {
                // The placeholder, a contact and a category are all refused; only the items of the
                // mailing lists and the five content groups can be renamed.
                Assert.False(PaneHost.Rename(PaneHost.Expand(host.Content, "Templates").Nodes[0], "x"));
                Assert.False(PaneHost.Rename(PaneHost.Expand(host.Contacts, "All Contacts").Nodes[1], "x"));
                Assert.False(PaneHost.Rename(PaneHost.Expand(host.Contacts, "Categories").Nodes[0], "x"));
            }
        }

        [Fact]
        public void DroppedHtmlBecomesANewParagraphReadyToRename()
        {
            using (StubServer server = new StubServer())
            using (PaneHost host = new PaneHost(server.Host))
            {
                // The data carries the HTML clipboard format built by Clipboard.
                DataObject data = new DataObject(DataFormats.Html, Clipboard("<b>Dropped text</b>"));
                PaneHost.Raise(host.Content, "OnDragDrop", new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // The pane selects the new node, which is how the test finds it.
                TreeNode added = host.Content.SelectedNode;
                Assert.StartsWith("Paragraph ", added.Text);
                Assert.Equal("Paragraphs", added.Parent.Text);
                // Four children: the placeholder, the two existing paragraphs and the new one.
                Assert.Equal(4, added.Parent.Nodes.Count);
                // The new node opens in edit mode, ready for the user to name it.
                Assert.True(added.IsEditing);
                // Cancelling the edit leaves no edit box open when the host is disposed.
                added.EndEdit(true);
            }
        }

        [Fact]
        public void HtmlFragmentIsCutAtItsOffsets()
        {
            // The private method is reached through reflection so that the cutting can be checked
            // without a drop.
            MethodInfo fragment = typeof(InspectorPane.InspectorPane).GetMethod("getHtmlFragment", BindingFlags.NonPublic | BindingFlags.Instance);
            // The settings are needed only because the constructor fails without them; nothing
            // contacts port 1.
            Support.SaveSettings("localhost:1", "demo");
            using (InspectorPane.InspectorPane pane = new InspectorPane.InspectorPane())
            {
                // The offsets count UTF-8 bytes, not characters.
                Assert.Equal("<p>Grüße, café</p>", fragment.Invoke(pane, new object[] { Clipboard("<p>Grüße, café</p>") }));
            }
        }

        [Fact]
        public void WrongPasswordOrNoServerEndsInAMessageBoxAndNoNodes()
        {
            using (StubServer server = new StubServer())
            using (PaneHost host = new PaneHost(server.Host, "wrong"))
            {
                TreeNode lists = null;
                // With the wrong password, expanding shows one box naming 403, and the group keeps
                // only its placeholder.
                Assert.Contains("403", Support.Answering(DialogResult.OK, () => lists = PaneHost.Expand(host.Contacts, "Mailing Lists")).Single());
                Assert.Single(lists.Nodes);
            }
            // Here no server listens at all; expanding shows one box and again leaves only the
            // placeholder.
            using (PaneHost host = new PaneHost("localhost:" + Support.FreePort()))
            {
                TreeNode templates = null;
                Assert.Single(Support.Answering(DialogResult.OK, () => templates = PaneHost.Expand(host.Content, "Templates")));
                Assert.Single(templates.Nodes);
            }
        }

        /// <summary>The HTML clipboard format: a header giving the fragment's offsets, then the page.</summary>
        static string Clipboard(string fragment)
        {
            // Padding both offsets to ten digits fixes the header's length, so it can be measured
            // before the offsets are known.
            const string header = "Version:0.9\r\nStartFragment:{0:D10}\r\nEndFragment:{1:D10}\r\n";
            string before = "<html><body><!--StartFragment-->";
            // Worked example: the header is 13 + 26 + 24 = 63 characters and before is 32, so the
            // fragment starts at 95; both parts are ASCII, so characters equal bytes.
            int start = string.Format(header, 0, 0).Length + before.Length;
            // For "<p>Grüße, café</p>", 18 characters take 21 UTF-8 bytes, so EndFragment is 95 +
            // 21 = 116.
            return string.Format(header, start, start + Encoding.UTF8.GetByteCount(fragment)) + before + fragment + "<!--EndFragment--></body></html>";
        }
    }
}

using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class PaneTests
    {
        [Fact]
        public void PaneStartsWithItsRootsEachHoldingAddNew()
        {
            using (PaneHost host = new PaneHost("localhost:" + Support.FreePort()))
            {
                Assert.Equal(new[] { "Mailing Lists", "Recently Added Contacts", "All Contacts", "Categories" }, host.Contacts.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Templates", "Paragraphs", "Links", "Attachments", "Graphics" }, host.Content.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.All(host.Contacts.Nodes.Cast<TreeNode>().Concat(host.Content.Nodes.Cast<TreeNode>()),
                    root => Assert.Equal("[ Add New ]", root.Nodes.Cast<TreeNode>().Single().Text));
            }
        }

        [Fact]
        public void PaneWithoutItsSettingsFailsToStart()
        {
            Support.DeleteSettings();
            Assert.Throws<NullReferenceException>(() => new InspectorPane.InspectorPane());
        }
    }
}

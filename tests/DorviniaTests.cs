using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class DorviniaTests
    {
        [Fact]
        public void MessageBoxReturnsTheNumberOfThePressedButton()
        {
            using (Form owner = new Form())
            {
                owner.Show();
                Dorvinia.IBox box = new Dorvinia.MessageBox();
                int yes = 0, no = 0;
                Assert.Equal(new[] { "Save the draft?" }, Support.Answering(DialogResult.Yes, () =>
                    yes = box.Show(owner.Handle.ToInt32(), "Save the draft?", "Mail", (int)MessageBoxButtons.YesNo, (int)MessageBoxIcon.Question, (int)MessageBoxDefaultButton.Button1)));
                Support.Answering(DialogResult.No, () =>
                    no = box.Show(owner.Handle.ToInt32(), "Save the draft?", "Mail", (int)MessageBoxButtons.YesNo, (int)MessageBoxIcon.Question, (int)MessageBoxDefaultButton.Button2));
                Assert.Equal(6, yes);
                Assert.Equal(7, no);
            }
        }
    }
}

/*
 * Tests of the Dorvinia message box and upload against real forms. Each test shows an owner form
 * so that the dialogs get a window handle, and it answers each message box through
 * Support.Answering. Answering returns the texts of the boxes it answered, so an empty list means
 * no box appeared. The upload tests start a StubServer on a free port. After a successful upload
 * they open a PaneHost on the same server, which shows that the file reached it.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class DorviniaTests
    {
        [Fact]
        public void MessageBoxReturnsTheNumberOfThePressedButton()
        {
            // The owner must be shown for its handle to exist before it is passed as an int.
            using (Form owner = new Form())
            {
                owner.Show();
                Dorvinia.IBox box = new Dorvinia.MessageBox();
                int yes = 0, no = 0;
                // The assignment to yes runs inside the action, and exactly one box with this text
                // must have appeared.
                Assert.Equal(new[] { "Save the draft?" }, Support.Answering(DialogResult.Yes, () =>
                    yes = box.Show(owner.Handle.ToInt32(), "Save the draft?", "Mail", (int)MessageBoxButtons.YesNo, (int)MessageBoxIcon.Question, (int)MessageBoxDefaultButton.Button1)));
                // The same question is asked with Button2 as the default and answered No, which
                // shows that the answer, not the default, decides the result.
                Support.Answering(DialogResult.No, () =>
                    no = box.Show(owner.Handle.ToInt32(), "Save the draft?", "Mail", (int)MessageBoxButtons.YesNo, (int)MessageBoxIcon.Question, (int)MessageBoxDefaultButton.Button2));
                // These match DialogResult.Yes (6) and DialogResult.No (7).
                Assert.Equal(6, yes);
                Assert.Equal(7, no);
            }
        }

        [Fact]
        public void UploadRaisesUploadCompleteAndThePaneListsTheFile()
        {
            // A fresh random directory lets the file keep the fixed name report.pdf without
            // clashing with earlier runs.
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName, "report.pdf");
            File.WriteAllText(file, "%PDF-1.4");
            using (StubServer server = new StubServer())
            using (Form owner = new Form())
            {
                owner.Show();
                Dorvinia.Upload upload = new Dorvinia.Upload();
                bool complete = false;
                upload.UploadComplete += () => complete = true;
                // On success no box may appear; the wait lasts up to 15 seconds or until
                // UploadComplete has set complete.
                Assert.Empty(Support.Answering(DialogResult.OK, () =>
                    Assert.True(upload.UploadFile(file, "https://" + server.Host + "/ssv3/_ol/upload.asp?username=demo&password=demo", owner.Handle.ToInt32())), 15, () => complete));
                Assert.True(complete);
                using (PaneHost host = new PaneHost(server.Host))
                {
                    // The uploaded file comes last, after readme.txt, with image 22, the image the
                    // content tree gives pdf files.
                    Assert.EndsWith("|readme.txt:8|report.pdf:22", PaneHost.Shown(PaneHost.Expand(host.Content, "Attachments")));
                }
            }
        }

        [Fact]
        public void RefusedOrUnstartableUploadShowsTheErrorAndRaisesNothing()
        {
            using (StubServer server = new StubServer())
            using (Form owner = new Form())
            {
                owner.Show();
                Dorvinia.Upload upload = new Dorvinia.Upload();
                bool complete = false;
                upload.UploadComplete += () => complete = true;
                bool started = false;
                // With the wrong password the server refuses with 403 after UploadFile has already
                // returned true, so exactly one box, naming the status, must follow.
                Assert.Contains("403", Support.Answering(DialogResult.OK, () =>
                    started = upload.UploadFile(typeof(DorviniaTests).Assembly.Location, "https://" + server.Host + "/ssv3/_ol/upload.asp?username=demo&password=wrong", owner.Handle.ToInt32()), 15).Single());
                Assert.True(started);
                // An address that cannot be used is rejected at once: UploadFile returns false and
                // exactly one box is shown.
                Assert.Single(Support.Answering(DialogResult.OK, () =>
                    started = upload.UploadFile(typeof(DorviniaTests).Assembly.Location, "not an address", owner.Handle.ToInt32())));
                Assert.False(started);
                // A short pump gives a late UploadComplete the chance to arrive, so the assertion
                // below can show that neither failure raised it.
                Support.Pump(() => complete, 1);
                Assert.False(complete);
            }
        }
    }
}

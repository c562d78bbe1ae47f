/*
 * Drives each job of the updater from the user's side and checks the results. Each test seeds
 * registry values or saved connections, then opens C_DbSetup or the main window. Handlers passed
 * to Answer fill in or dismiss the dialogs that those calls raise. Each Answer wraps only the call
 * inside its using block, so an answer covers only that call. Private state of the main window is
 * reached through Field and SetField. The assertions then check labels, status text, files on disk
 * and registry values.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;
using static N1_Updater.Tests.Harness;

namespace N1_Updater.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, through the program's classes as the program joins
    /// them, against the service stand-in (stubs/start.sh).
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new JobTests for every test method, so Fresh runs before each test.
        /// </summary>
        public JobTests()
        {
            Fresh();
        }

        [Fact]
        public void FirstStart_AsksForTheConnection_SavesItEncrypted_CancelCloses()
        {
            // These registry values are what the credentials dialog is expected to show prefilled;
            // the handler below reads them back before typing anything.
            Registry.CurrentUser.CreateSubKey(N1Key).SetValue("Database", "Main office");
            Registry.CurrentUser.CreateSubKey(N1Key).SetValue("User", "alice");
            string prefilled = null;
            C_DbSetup setup;
            // setup is constructed inside the using block so that the credentials dialog its
            // constructor shows is answered by this handler: read the prefilled fields, type a
            // password, pick UAT, accept.
            using (Answer<F_EnterCredentials>(f =>
            {
                prefilled = f.txtDatabase.Text + "/" + f.txtUsername.Text;
                f.txtPassword.Text = "alice-pw";
                f.ddlEnvironment.SelectedItem = "UAT";
                f.AcceptButton.PerformClick();
            }))
                setup = new C_DbSetup();

            Assert.Equal("Main office/alice", prefilled);
            Assert.False(setup.IsSetupCancelled);
            // The selected connection carries the name upper-cased, yet the reload below returns
            // it as typed, so the file keeps the original case while the in-memory copy does not.
            Assert.Equal(new[] { "MAIN OFFICE", "alice", "alice-pw", "UAT" }, new[] { setup.SelectedConnection.ConnectionName,
                setup.SelectedConnection.Username, setup.SelectedConnection.Password, setup.SelectedConnection.Environment.ToString() });
            // Single() also asserts that exactly one connection element was written.
            XElement saved = XDocument.Load(setup.xmlPath).Root.Elements().Single();
            // Matching Encrypt of the same text, and then differing from the plain text, shows the
            // stored value is the encrypted form and that Encrypt gives equal output for equal
            // input.
            Assert.Equal(setup.Encrypt("alice-pw"), saved.Attribute("Password").Value);
            Assert.NotEqual("alice-pw", saved.Attribute("Password").Value);
            // A second C_DbSetup reads the file back, checking that the saved connection
            // round-trips.
            Assert.Equal("Main office", new C_DbSetup().UserConnections.Single().ConnectionName);

            // With the file deleted, the next C_DbSetup takes the first-start path again;
            // cancelling there must set IsSetupCancelled and must leave no file behind.
            File.Delete(setup.xmlPath);
            using (Answer<F_EnterCredentials>(f => f.CancelButton.PerformClick()))
                Assert.True(new C_DbSetup().IsSetupCancelled);
            Assert.False(File.Exists(setup.xmlPath));
        }

        [Fact]
        public void SignIn_ListsTheSavedConnections_AndTheLabelShowsThePickedOne()
        {
            // The second entry has environment text 'other' and the third has a null username, an
            // empty password and 'Staging'; both must still load.
            SaveConnections(new[] { "Main", "alice", "alice-pw", "Production" }, new[] { "Qa", "bob", "bob-pw", "other" }, new[] { "Old", null, "", "Staging" });
            string shownUsername = null;
            using (F_N1Updater main = OpenMainWindow(f =>
            {
                // The username box is read right after the selection changes, so it shows the box
                // follows the picked entry before OK is pressed.
                f.Get<ComboBox>("ddlConnection").SelectedIndex = 1;
                shownUsername = f.Get<TextBox>("txtUsername").Text;
                // The password typed here replaces the one saved for the entry, as the assertion
                // on SelectedConnection.Password shows.
                f.Ok(password: "typed-pw");
            }))
            {
                // The connection the window signed in with sits in a private field, reached
                // through Field.
                var setup = (C_DbSetup)main.Field("_dbSetupForm_InfoFromN1Engine");
                Assert.Equal("bob", shownUsername);
                Assert.Equal(n1Environment.Other, setup.SelectedConnection.Environment);
                Assert.Equal("typed-pw", setup.SelectedConnection.Password);
                Assert.Equal("Connection = 'Qa' Username = 'bob'", main.CurrentConnectionLabelText);
                // An entry without a username or with an unknown environment is still listed.
                Assert.Equal(new[] { "Main", "Qa", "Old" }, setup.UserConnections.Select(c => c.ConnectionName));
                // The 'Staging' text is not kept: the third entry is read back as Production.
                Assert.Equal(n1Environment.Production, setup.UserConnections[2].Environment);
            }
        }

        [Fact]
        public void Go_DownloadsTheOutOfDateFiles_ThenASecondGoFindsThemUpToDate()
        {
            SaveConnections(new[] { "Main", "alice", "alice-pw", "Production" });
            using (F_N1Updater main = OpenMainWindow())
            {
                // Go returns the status text of one run: '* ' starts a file that needs update and
                // two spaces start one that does not.
                string status = Go(main);
                Assert.Contains("* N1Engine.xla needs update", status);
                Assert.Contains("Appraisal Summary.xls successfully added.", status);
                Assert.Contains("4 files updated", status);
                // A full run leaves runOdbcInstaller false, unlike the list-only run in the next
                // test.
                Assert.False(main.runOdbcInstaller);

                // The downloaded file gets its last-write time from the file record rather than
                // from the moment of download, which is what the second Go compares against.
                var engine = new FileInfo(Path.Combine(Lorlanex, "N1Engine.xla"));
                Assert.Equal(new DateTime(2026, 11, 2, 9, 30, 0), engine.LastWriteTime);
                Assert.Equal("N1Engine add-in, revision 45.67\n", File.ReadAllText(engine.FullName));
                Assert.True(File.Exists(Path.Combine(WordStartup, "N1Code.dot")));
                // GetDefaultTemplatesDirectory is called by reflection, and the file name is
                // appended to its result directly, so the result must end with a separator.
                Assert.True(File.Exists(SwUpdate.Call("GetDefaultTemplatesDirectory") + "Appraisal Summary.xls"));
                // Even a full run does not write the updater's own executable.
                Assert.False(File.Exists(Path.Combine(Lorlanex, "N1_Updater.exe")));
                Assert.Equal("Build 11-2-2026 9:30 AM", Registry.CurrentUser.OpenSubKey(LorlanexKey).GetValue("Build"));

                // Nothing changed since the first run, so N1Engine.xla is found current and the
                // count drops to zero.
                status = Go(main);
                Assert.Contains("  N1Engine.xla does not need update", status);
                Assert.Contains("0 files updated", status);
            }
        }

        [Fact]
        public void ListAndVersions_ListOnly_WithTheVersionPrefixedNames()
        {
            SaveConnections(new[] { "Main", "alice", "alice-pw", "Production" });
            using (F_N1Updater main = OpenMainWindow())
            {
                // Setting _bShowVersions makes GetList only list. Each name gets the revision as a
                // prefix with any space removed, so revision 45.67 and "Appraisal Summary.xls"
                // become "045_67_AppraisalSummary.xls". No file is written.
                main.SetField("_bShowVersions", true);
                string listing = GetList(main).Item2;
                Assert.Contains("* 045_67_N1Engine.xla needs update", listing);
                Assert.Contains("* 045_67_AppraisalSummary.xls needs update", listing);
                // In this list-only path runOdbcInstaller ends up true.
                Assert.True(main.runOdbcInstaller);
                Assert.False(File.Exists(Path.Combine(Lorlanex, "N1Engine.xla")));
            }
        }

        [Fact]
        public void Setup_TemporaryCredentials_ShowInTheLabel_AndAreNotSaved()
        {
            SaveConnections(new[] { "Main", "alice", "alice-pw", "Production" }, new[] { "Qa", "alice", "alice-pw", "Other" });
            // The settings file is read as text before sign-in so it can be compared unchanged
            // after the Setup dialog.
            string saved = File.ReadAllText(Path.Combine(Home, "AppData", "Roaming", "Narrative1", "AppSettings.xml"));
            using (F_N1Updater main = OpenMainWindow(f => { f.Get<ComboBox>("ddlConnection").SelectedIndex = 1; f.Ok(); }))
            {
                // Setup is answered with another user's name and password; the label switches to
                // that user while the file stays as it was, so these credentials last only for
                // this window.
                using (Answer<F_GetDatabaseAndUser>(f => f.Ok("bob", "bob-pw")))
                    main.Get<Button>("btnSetup").PerformClick();
                Assert.Equal("Connection = 'Qa' Username = 'bob'", main.CurrentConnectionLabelText);
                Assert.Equal(saved, File.ReadAllText(Path.Combine(Home, "AppData", "Roaming", "Narrative1", "AppSettings.xml")));
            }
        }

        [Fact]
        public void Done_TidiesTheTemplates_ByTheUsersRevision()
        {
            SaveConnections(new[] { "Main", "bob", "bob-pw", "Production" }, new[] { "Prod", "alice", "alice-pw", "Production" });
            string templates = Path.Combine(Home, "Narrative1", "Lorlanex Templates");
            // The test creates only the Default Templates copy, so the My Templates copy checked
            // after Done comes from the program.
            Directory.CreateDirectory(Path.Combine(templates, "Default Templates", "General Use"));
            File.WriteAllText(Path.Combine(templates, "Default Templates", "General Use", "N1Appraisal.xls"), "old");
            foreach (int connection in new[] { 0, 1 })
            {
                // No using block here: Done is expected to dispose the window itself, as the
                // IsDisposed check confirms.
                F_N1Updater main = OpenMainWindow(f => { f.Get<ComboBox>("ddlConnection").SelectedIndex = connection; f.Ok(); });
                // GetList runs for the signed-in user before Done acts on the templates.
                GetList(main);
                main.Get<Button>("btnDone").PerformClick();
                Assert.True(main.IsDisposed);
                // bob's revision is 43.50, alice's 45.67: only above 43.99 does N1Appraisal.xls go.
                Assert.Equal(connection == 0, File.Exists(Path.Combine(templates, "Default Templates", "General Use", "N1Appraisal.xls")));
                Assert.True(File.Exists(Path.Combine(templates, "My Templates", "General Use", "N1Appraisal.xls")));
            }
        }

        [Fact]
        public void Closing_DuringARun_AsksFirst_AndNoKeepsTheWindow()
        {
            SaveConnections(new[] { "Main", "alice", "alice-pw", "Production" });
            using (F_N1Updater main = OpenMainWindow())
            {
                // The enum type of _eNextStep is private, so its UpdateFiles value is built by
                // name from the field's runtime type, making the window behave as if a run were
                // under way.
                main.SetField("_eNextStep", Enum.Parse(main.Field("_eNextStep").GetType(), "UpdateFiles"));
                // Answering No to the closing question leaves the window visible; answering Yes
                // lets Close go through and dispose it.
                using (Answer<Form>(f => f.DialogResult = DialogResult.No))
                    main.Close();
                Assert.True(main.Visible);
                using (Answer<Form>(f => f.DialogResult = DialogResult.Yes))
                    main.Close();
                Assert.True(main.IsDisposed);
            }
        }

        [Fact]
        public void Title_ShowsTheProductVersion()
        {
            // The expected title is the product name, the version and an environment tag.
            using (var main = new F_N1Updater())
                Assert.Equal("Report Writer Updater Version 45.67 PROD", main.Text);
        }
    }
}

/*
 * Checks the rules behind the jobs one at a time. The file-update class is reached only through
 * SwUpdate, so it is built by reflection from an N1File record and its methods are called by name.
 * Message dialogs and sign-in failures go through the same Answer, SaveConnections and GetList
 * helpers as the job tests. The clients are also called directly to check how they report refused
 * or unreachable requests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using N1AuthenticatedApiClient;
using Xunit;
using static N1_Updater.Tests.Harness;

namespace N1_Updater.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Fixed time that file records are built from; file times on disk are then set relative to
        /// it.
        /// </summary>
        static readonly DateTime When = new DateTime(2026, 1, 2, 3, 4, 5);

        public RuleTests()
        {
            Fresh();
        }

        /// <summary>
        /// Builds the update object for one file. The date is written in the sortable "s" format
        /// and the size as text. Every record built here targets the Lorlanex folder with revision
        /// 45.67, so a test only varies the name, time and size.
        /// </summary>
        static object NewUpdate(string fileName, DateTime date, int size)
        {
            var file = new N1File { destFolder = @"(ProgramFiles)\Lorlanex", filename = fileName, fileDateTime = date.ToString("s"), fileSize = size.ToString(), swRev = "45.67" };
            // The type is only known through SwUpdate, so it is created by reflection with the
            // record as its one constructor argument.
            return Activator.CreateInstance(SwUpdate, file);
        }

        static bool Needed(object update)
        {
            return (bool)SwUpdate.GetProperty("IsUpdateNeeded").GetValue(update);
        }

        [Fact]
        public void CheckNeedForUpdate_MissingFile_DateWithinASecondOrAnHour_ThenSize()
        {
            // No file is on disk yet, so the check reports no message and marks the file both
            // needed and due for update.
            object update = NewUpdate("N1Engine.xla", When, 4);
            Assert.Equal("", update.Call("CheckNeedForUpdate"));
            Assert.True(Needed(update) && (bool)SwUpdate.GetProperty("IsFileNeeded").GetValue(update));

            string path = Path.Combine(Lorlanex, "N1Engine.xla");
            File.WriteAllText(path, "1234");
            // The file time is compared with the record time. Half a second apart or exactly 3600
            // s apart counts as current. 60 s, 3599 s or 20000 s apart counts as needing an
            // update.
            foreach (var (seconds, needed) in new[] { (0.5, false), (3600.0, false), (60.0, true), (3599.0, true), (20000.0, true) })
            {
                File.SetLastWriteTime(path, When.AddSeconds(seconds));
                Assert.Equal("", update.Call("CheckNeedForUpdate"));
                Assert.True(needed == Needed(update), seconds + " s apart");
            }

            File.SetLastWriteTime(path, When);
            // With the times equal, a record size of 5 against the 4-byte file gives the length
            // message and still marks the update needed.
            update = NewUpdate("N1Engine.xla", When, 5);
            Assert.Equal(" File length does not match database. Report this to DRARAVAN Support.", update.Call("CheckNeedForUpdate"));
            Assert.True(Needed(update));
        }

        [Fact]
        public void ParseDirectory_MapsEachPrefix_EndsWithABackslash_NullWhenMissing()
        {
            // Every result that is not null ends with a backslash. A missing subfolder under
            // (ProgramFiles) falls back to the startup folder, whereas a missing one under
            // (AppRoaming) gives null.
            Assert.Equal(Path.Combine(Home, "ProgramFiles") + @"\Lorlanex\", SwUpdate.Call("ParseDirectory", @"(ProgramFiles)\Lorlanex"));
            Assert.Equal(Application.StartupPath + @"\", SwUpdate.Call("ParseDirectory", @"(ProgramFiles)\Missing"));
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft\Word\STARTUP\",
                SwUpdate.Call("ParseDirectory", @"(AppRoaming)\Microsoft\Word\STARTUP"));
            // (DefaultTemplates) on its own stands for the whole General Use path under Default
            // Templates.
            Assert.Equal(Home + @"\Narrative1\Lorlanex Templates\Default Templates\General Use\", SwUpdate.Call("ParseDirectory", "(DefaultTemplates)"));
            Assert.Null(SwUpdate.Call("ParseDirectory", @"(AppRoaming)\Missing"));
        }

        [Fact]
        public void DoUpdateIfNeeded_NeverReplacesTheUpdater_NorWritesOutsideItsFolder_AndOffersRetryWhenADownloadFails()
        {
            // For the updater's own executable, DoUpdateIfNeeded returns a note and leaves the
            // file unwritten.
            object updater = NewUpdate("N1_Updater.exe", When, 4);
            updater.Call("CheckNeedForUpdate");
            Assert.Equal("DRARAVAN Updater will be updated in DRARAVAN Workbook. ", updater.Call("DoUpdateIfNeeded"));
            Assert.False(File.Exists(Path.Combine(Lorlanex, "N1_Updater.exe")));

            // A name containing ../ is rejected by the check and then reported as not updated.
            object escaping = NewUpdate("../N1Engine.xla", When, 4);
            Assert.Equal(" File name is not valid ", escaping.Call("CheckNeedForUpdate"));
            Assert.Equal("../N1Engine.xla could not be updated.", escaping.Call("DoUpdateIfNeeded"));

            object unknown = NewUpdate("Unknown.xla", When, 4);
            unknown.Call("CheckNeedForUpdate");
            // The two handlers answer the dialogs in turn: the first asks to retry the failed
            // download, the second cancels, and the file is then reported as not added.
            using (Answer<Form>(f => f.DialogResult = DialogResult.Retry, f => f.DialogResult = DialogResult.Cancel))
                Assert.Equal("Unknown.xla could not be added.", unknown.Call("DoUpdateIfNeeded"));
        }

        [Fact]
        public void Messages_OkForAPermissionProblem_RetryOrCancelWhenAFileIsInUse()
        {
            string shown = null;
            // The handler records which buttons are visible and then answers Retry; it is passed
            // twice, once for each dialog.
            Action<F_Messages> read = f =>
            {
                shown = string.Join(",", new[] { "btnOK", "btnRetry", "btnCancel" }.Where(b => f.Get<Button>(b).Visible));
                f.DialogResult = DialogResult.Retry;
            };
            using (Answer(read, read))
            {
                // A permission problem offers only OK, while Office being busy offers Retry and
                // Cancel and returns the button chosen.
                new F_Messages().ShowForm(F_Messages.eeMessage.PermissionProblem);
                Assert.Equal("btnOK", shown);
                Assert.Equal(DialogResult.Retry, new F_Messages().ShowForm(F_Messages.eeMessage.OfficeBusy));
                Assert.Equal("btnRetry,btnCancel", shown);
            }
        }

        [Fact]
        public void GetList_RefusesAnInactiveUserAndWrongCredentials_AndTheClientReportsFailures()
        {
            // The service reports this account as inactive, so GetList refuses and no update takes
            // place.
            SaveConnections(new[] { "Main", "carol", "carol-pw", "Production" });
            using (F_N1Updater main = OpenMainWindow())
            {
                Assert.Equal(Tuple.Create(false, "User 'carol' is no longer active. No update will take place."), GetList(main));
                ((C_DbSetup)main.Field("_dbSetupForm_InfoFromN1Engine")).SelectedConnection.Password = "wrong";
                Assert.Equal(Tuple.Create(false, "No record was found corresponding to the name: carol. No update will take place."), GetList(main));
                ((C_DbSetup)main.Field("_dbSetupForm_InfoFromN1Engine")).SelectedConnection = new UserConnection { Username = "dave", Password = "dave-pw" };
                Tuple<bool, string> failed = GetList(main);
                Assert.False(failed.Item1);
                Assert.Contains("'GetLatestSwRevs'", failed.Item2);
            }

            // Wrong credentials come back as an error whose text contains invalid_grant. An
            // unreachable endpoint also comes back as an error with a non-empty message instead of
            // an exception.
            HttpClientResponse refused = Await(new N1ApiClient("https://auth.service.example:8443", "https://api.service.example:8443/api/V1/n1user", "alice", "wrong").GetResponse);
            Assert.True(refused.Error);
            Assert.Contains("invalid_grant", refused.Response);
            HttpClientResponse unreachable = Await(() => new N1ApiClient("https://localhost:1", "https://localhost:1/api/V1/n1user", "alice", "alice-pw").PostAsJson(new ExcelSoftwareRevisionSearchModel()));
            Assert.True(unreachable.Error);
            Assert.NotEmpty(unreachable.Response);
        }

        [Fact]
        public void SignIn_EmptyCredentials_AskedOnceMore_ThenTheProgramCloses_AsAfterAFirstStartWithoutAName()
        {
            // The saved password is empty, so sign-in is shown. The first OK keeps it empty and
            // the dialog asks again. The second OK, with a password, signs in.
            SaveConnections(new[] { "Main", "alice", "", "Production" });
            using (F_N1Updater main = OpenMainWindow(f => f.Ok(), f => f.Ok(password: "alice-pw")))
                Assert.Equal("Connection = 'Main' Username = 'alice'", main.CurrentConnectionLabelText);

            foreach (bool firstStart in new[] { false, true })
            {
                if (firstStart)
                    File.Delete(Path.Combine(Home, "AppData", "Roaming", "Narrative1", "AppSettings.xml"));
                // With the file kept, the saved entry still has an empty password; with it
                // deleted, the first-start dialog is shown instead. In both cases two empty
                // accepts and OK on the closing message must dispose the window.
                var main2 = new F_N1Updater();
                using (var answers = Answer<Form>(f => f.AcceptButton.PerformClick(), f => f.AcceptButton.PerformClick(), f => f.DialogResult = DialogResult.OK))
                {
                    main2.Show();
                    // Enabled being false is taken to mean that all three answers, the closing
                    // message's included, were used.
                    Assert.False(answers.Enabled, "the closing message was not shown");
                }
                Assert.True(main2.IsDisposed);
            }
        }
    }
}

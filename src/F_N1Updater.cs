/*
 * Drives a windowed updater that signs in to a web API, asks which program files are newer than
 * the user's recorded revision, and downloads them one at a time while reporting progress. On load
 * the form gathers a connection and credentials into a C_DbSetup object, which GetList later reads
 * for endpoints and login. A button click calls GoAction, which resets the step field and starts
 * DoNextStep without awaiting it. That loop runs Start, a write-permission probe, GetList and then
 * one UpdateFiles pass per queued SwUpdate, pausing a second between steps. Any step value other
 * than Finished counts as busy: it blocks a second run and makes Done or closing ask before
 * cancelling. On closing, template files are pruned and copied from the default templates folder
 * into a sibling folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using N1AuthenticatedApiClient;
using Newtonsoft.Json.Linq;

using Microsoft.Win32;

namespace N1_Updater
{
    public partial class F_N1Updater : Form
    {
        const string SW_VERSION = "45.67 PROD";
        
        /// <summary>
        /// Not a literal path: SwUpdate.ParseDirectory resolves it before
        /// CheckProgramFilesDirectory writes its test file there.
        /// </summary>
        const string PROGRAM_FILES = "(ProgramFiles)\\Lorlanex";

        /// <summary>
        /// Both this key and APP_PATH are filled only during UpdateFiles, when one of the two
        /// template files needs its destination taken from the registry.
        /// </summary>
        RegistryKey programPath;

        string APP_PATH;

        /// <summary>
        /// Finished doubles as the idle state, so the form starts idle. GoAction, btnDone_Click and
        /// FormClosing all treat any other value as an update in progress.
        /// </summary>
        eeSteps _eNextStep = eeSteps.Finished;

        private enum eeSteps
        {
            Undefined,
            Start,
            GetConn,
            CheckProgramFilesDirectory,
            GetList,
            UpdateFiles,
            Finished
        }

        /// <summary>
        /// The DoNextStep loop runs while this is true. Only the Finished case clears it, and
        /// GoAction sets it again before each run.
        /// </summary>
        bool bContinue = true;
        /// <summary>
        /// Stays null until the first GetList, which creates a fresh list on each run. The Finished
        /// case uses null to decide whether a file count can be reported at all.
        /// </summary>
        List<SwUpdate> _lstUpdates;
        /// <summary>
        /// The user's revision from the API. It is sent with the revision search, and it decides at
        /// close whether N1Appraisal.xls is deleted (only above 43.99).
        /// </summary>
        double _dblSwRev = 0;
        /// <summary>
        /// Index of the next queued update. UpdateFiles handles one entry per loop pass and
        /// finishes once this reaches the list count.
        /// </summary>
        int _iNextUpdate = 0;

        /// <summary>
        /// GetList adds up the FileSize of every queued update, and UpdateFiles adds each handled
        /// file's size to the second counter. Their ratio gives the last 75% of the progress bar.
        /// </summary>
        Int32 _iTotalBytesToDownload = 0;
        Int32 _iBytesDownloadedSoFar = 0;

        public string CurrentConnectionLabelText
        {
            get { return this.lblInfo.Text; }
            set { this.lblInfo.Text = value; }
        }
        /// <summary>
        /// Both flags are set by GoAction. List-only stops after GetList, and show-versions
        /// displays FileNamePrepended instead of FileName in the status list.
        /// </summary>
        bool _bLoadListOnly = false;
        bool _bShowVersions = false;

        /// <summary>
        /// Finished compares these two counts: fewer files updated than were queued marks the run
        /// as incomplete.
        /// </summary>
        int _nFilesToBeUpdated = 0;
        int _nFilesThatHaveBeenUpdated = 0;
        /// <summary>
        /// Created in Load and kept for the form's lifetime. It supplies the API hosts, the
        /// selected connection's credentials and the default template path, and the Setup button
        /// edits it again through F_GetDatabaseAndUser.
        /// </summary>
        C_DbSetup _dbSetupForm_InfoFromN1Engine;
        bool _bProblemFound = false;
        /// <summary>
        /// Set by GetList when the queued files include the ODBC driver installer, and cleared in
        /// Finished just before that installer is launched.
        /// </summary>
        public bool runOdbcInstaller = false;

        public F_N1Updater()
        {
            InitializeComponent();
            // The title shows the assembly's product version rather than the SW_VERSION constant.
            this.Text = "Report Writer Updater Version " + GetInformationalVersion();
        }   // public F_N1Updater()

        public string GetInformationalVersion()
        {
            // ProductVersion is read from the version resource of the running executable's file on
            // disk.
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
        }   // public string GetInformationalVersion()

        /// <summary>
        /// State machine that runs one step per pass and chooses the next by setting _eNextStep.
        /// Each pass ends with a one-second await; because GoAction starts this from the UI thread,
        /// every step, including its message boxes and control updates, resumes on the UI thread.
        /// An exception in any step is shown together with the step name, and the loop is sent to
        /// Finished so it still ends and reports.
        /// </summary>
        async Task DoNextStep()
        {
            while (bContinue)
            {
                string sMsg = "";
                int iProgress = 0;

                // Taken before the switch so that the error message names the step that failed,
                // even if the case had already moved _eNextStep on.
                string sStep = _eNextStep.ToString();
                try
                {
                    switch (_eNextStep)
                    {
                        case eeSteps.Start:
                            _bProblemFound = false;
                            // Start as written always returns true. The failure branch is for a
                            // Start that reports a problem through sMsg.
                            if (Start(out sMsg))
                            {
                                _eNextStep = eeSteps.CheckProgramFilesDirectory;
                            }
                            else
                            {
                                MessageBox.Show(sMsg);
                                _bProblemFound = true;
                                _eNextStep = eeSteps.Finished;
                            }
                            AddStatus(10, sMsg);
                            break;

                        case eeSteps.CheckProgramFilesDirectory:
                            // On failure, a permission message form is shown and a help article
                            // opens through the shell. The run then goes straight to Finished with
                            // the problem flag set.
                            if (CheckProgramFilesDirectory())
                            {
                                _eNextStep = eeSteps.GetList;
                            }
                            else
                            {
                                F_Messages f = new F_Messages();
                                f.ShowForm(F_Messages.eeMessage.PermissionProblem);
                                var sURL = "https://support.example/articles/updater-permissions-error";
                                Process.Start(sURL);

                                _bProblemFound = true; 
                                _eNextStep = eeSteps.Finished;
                            }
                            // sMsg is still empty here, so AddStatus only moves the bar to 20 and
                            // adds no text.
                            AddStatus(20, sMsg);
                            break;

                        case eeSteps.GetList:
                            // Item1 tells whether the list was fetched. Item2 holds either the
                            // per-file status text or the error text, and both are shown below.
                            var oTuple = await GetList(sMsg);

                            if (oTuple.Item1)
                            {
                                // Overwrites the zero that GetList set, so Finished can tell
                                // whether every queued file was counted as updated. In list-only
                                // mode nothing is ever counted, so this is nonzero whenever any
                                // file needs an update.
                                _nFilesToBeUpdated = _lstUpdates.Count;
                                _iNextUpdate = 0;
                                if (_bLoadListOnly)
                                {
                                    _eNextStep = eeSteps.Finished;
                                }
                                else
                                {
                                    sMsg += string.Format("{0}{1}Starting to update files", Environment.NewLine, Environment.NewLine);
                                    _eNextStep = eeSteps.UpdateFiles;
                                }
                            }
                            else
                            {
                                MessageBox.Show(oTuple.Item2);
                                _bProblemFound = true;
                                _eNextStep = eeSteps.Finished;
                            }
                            AddStatus(25, oTuple.Item2);
                            break;

                        case eeSteps.UpdateFiles:
                            // One file per pass. The else branch runs on the pass after the last
                            // file, with sMsg empty and iProgress 0, so the bar drops to 0 briefly
                            // before Finished sets it to 100.
                            if (_iNextUpdate < _lstUpdates.Count)
                            {
                                SwUpdate u = _lstUpdates[_iNextUpdate];
                                sMsg = u.DoUpdateIfNeeded();
                                int nLen = SwUpdate.SUCCESS.Length;
                                // The outcome is read from the end of the message DoUpdateIfNeeded
                                // returns. An ending of either SUCCESS or SUCCESSADD counts the
                                // file as updated.
                                if (sMsg.Substring(sMsg.Length - nLen) == SwUpdate.SUCCESS)
                                {
                                    _nFilesThatHaveBeenUpdated++;
                                }
                                nLen = SwUpdate.SUCCESSADD.Length;
                                if (sMsg.Substring(sMsg.Length - nLen) == SwUpdate.SUCCESSADD)
                                {
                                    _nFilesThatHaveBeenUpdated++;
                                }

                                // Word templates go to Word's STARTUP folder rather than a hard-coded location
                                if (SwUpdate.ParseDirectory(u.DestFolder) == null)
                                {
                                    // Only these two file names are redirected. The registry Path
                                    // value of the Winword.exe App Paths key has "STARTUP"
                                    // appended to it directly, and the result becomes DestFolder.
                                    if (u.FileName == "N1Code.dot" || u.FileName == "N1Ribbon.dotm")
                                    {
                                        programPath = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Winword.exe");
                                        APP_PATH = programPath.GetValue("Path") as string;
                                        APP_PATH += "STARTUP";
                                        u.DestFolder = APP_PATH;
                                    }
                                }

                                _iBytesDownloadedSoFar += u.FileSize;
                                // Work done before the downloads takes 25% of the bar, and bytes
                                // take the remaining 75%. Example: 4000 bytes queued and a first
                                // file of 1000 bytes gives 25 + (int)(75 × 0.25) = 25 + 18 = 43.
                                iProgress = 25 + (int)(75 * ((double)_iBytesDownloadedSoFar / _iTotalBytesToDownload));
                                _iNextUpdate += 1;
                            }
                            else
                            {
                                _eNextStep = eeSteps.Finished;
                            }
                            AddStatus(iProgress, sMsg);
                            break;

                        case eeSteps.Finished:
                            // The outcome is chosen in priority order: a problem flagged by any
                            // step, then a full success, then a partial run.
                            bool bSuccess = true;
                            sMsg = "Finished updating files" + Environment.NewLine;
                            AddStatus(100, sMsg);
                            if (_lstUpdates != null)
                            {
                                AddStatus(100, _nFilesThatHaveBeenUpdated + " files updated");
                                // Example: in list-only mode with 3 files needing updates, 0 < 3
                                // gives the list-only message. With 0 files needing updates, 0 < 0
                                // is false and the run is reported as completed.
                                if (_nFilesThatHaveBeenUpdated < _nFilesToBeUpdated)
                                {
                                    bSuccess = false;
                                }
                            }
                            this.Cursor = Cursors.Default;
                            if (_bProblemFound)
                            {
                                MessageBox.Show("Problems were encountered. Files may still need to be updated. Please correct the problem and run the program again.");
                            }
                            else if (bSuccess)
                            {
                                if (runOdbcInstaller)
                                {
                                    // Open the MySQL msi installer
                                    MessageBox.Show("Update Cycle Completed. A new version of the MySQL ODBC driver is required to continue running Lorlanex. This will be opened and installed now.");
                                    runOdbcInstaller = false;
                                    // The installer is started through Process.Start by file name
                                    // alone, once the update cycle has otherwise succeeded.
                                    Process.Start("mysql-connector-odbc-5.3.4-win32.msi");
                                }
                                else
                                {
                                    MessageBox.Show("Update Cycle Completed");
                                }
                            }
                            else
                            {
                                if (_bLoadListOnly)
                                {
                                    sMsg = "The files were not updated because you clicked the tiny 'Show Preview' button. If you click the center of the large 'Go' button, Updater will attempt to update " + _nFilesToBeUpdated + " files.";
                                }
                                else
                                {
                                    sMsg = "Not all files were updated. Please close all other programs and try again. If that does not work, please shut down and restart your computer and try again after that.";
                                }
                                MessageBox.Show(sMsg);
                            }
                            // The only exit from the loop. Because _eNextStep stays Finished, the
                            // form counts as idle for the next GoAction.
                            bContinue = false;
                            break;

                        default:
                            throw new Exception("Unexpected next step = " + _eNextStep.ToString());
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("Unhandled Exception in Go module: " + Environment.NewLine +
                        "Processing Step: " + sStep + Environment.NewLine +
                        e.Message + Environment.NewLine +
                        e.StackTrace);
                    // Jumping to Finished shows the summary dialogs and stops the loop on its next
                    // pass.
                    _eNextStep = eeSteps.Finished;
                }
                await Task.Delay(1000);
            }   // while (bContinue)
        }   // async Task DoNextStep() 


        /// <summary>
        /// Only prepares the run: it warns the user to close documents, shows the wait cursor and
        /// resets the downloaded-byte counter. Finished resets the cursor again.
        /// </summary>
        bool Start(out string sMsg)
        {
            MessageBox.Show("Please be certain that all MS Excel or MS Word documents have been closed before proceeding.");
            this.Cursor = Cursors.WaitCursor;
            _iBytesDownloadedSoFar = 0;
            sMsg = "Starting";

            // It is okay to return true now because failure will be determined later
            return true;   // We shouldn't have to do anything here
        }   // private bool Start(out sMsg)

        /// <summary>
        /// Checks write access to the resolved program directory by creating a small file there and
        /// deleting it. Any exception from the write or the delete is shown and counts as no
        /// permission.
        /// </summary>
        bool CheckProgramFilesDirectory()
        {
            string sProgramFilesDirectory = SwUpdate.ParseDirectory(PROGRAM_FILES);
            // The file name is appended straight to the string that ParseDirectory returns.
            string sPath = sProgramFilesDirectory + "TestFile.txt";
            try
            {
                using (StreamWriter sw = new StreamWriter(sPath))
                {
                    sw.WriteLine("This is a test file.");
                }
                File.Delete(sPath);
            }

            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            return true;
        }   // bool CheckProgramFilesDirectory()

        /// <summary>
        /// Add a status message to the status area on the form and change the progress bar to whatever the argument says
        /// </summary>
        void AddStatus(int iProgress, string sStatus)
        {
            // Blank or whitespace-only messages add no line, but the caret still moves to the end
            // and the bar still updates. This lets a step pass "" just to move the bar.
            if (sStatus.Trim().Length > 0)
            {
                txtStatus.Text = txtStatus.Text + Environment.NewLine + sStatus;
            }
            txtStatus.SelectionStart = txtStatus.Text.Length;
            txtStatus.ScrollToCaret();
            // The bar keeps its designer default range of 0 to 100, so larger values are capped
            // first.
            if (iProgress > 100)
            {
                iProgress = 100;
            }
            progBar.Value = iProgress;
        }   // void AddStatus(int iProgress, string sStatus)

        /// <summary>
        /// Get a list of what Lorlanex files are out of date, if any
        /// </summary>
        async Task<Tuple<bool, string>> GetList(string sMsg)
        {
            // A fresh list and byte total on every run, so counts from an earlier run are not
            // carried over.
            _lstUpdates = new List<SwUpdate>();
            _iTotalBytesToDownload = 0;     // Keep a running total of the bytes so we can calculate % progress

            int iUserId = 0;

            string authEndPoint;

            #region api endpoint path build
            // The "auth" and "api" host entries come from the setup object. A missing key becomes
            // an empty string, which leaves relative endpoint URLs.
            if (!_dbSetupForm_InfoFromN1Engine.Host.TryGetValue("auth", out authEndPoint))
                authEndPoint = "";

            string apiBaseUrl;

            if (!_dbSetupForm_InfoFromN1Engine.Host.TryGetValue("api", out apiBaseUrl))
                apiBaseUrl = "";

            // configure authenticated API client
            string userPath = $"{ apiBaseUrl }/api/V1/n1user";
            
            // This first request fetches the user record. It is made outside the try below, so its
            // exceptions reach DoNextStep's catch instead of the error text built here.
            N1ApiClient client = new N1ApiClient(authEndPoint
                , userPath
                , _dbSetupForm_InfoFromN1Engine.SelectedConnection.Username
                , _dbSetupForm_InfoFromN1Engine.SelectedConnection.Password);

            // get user authentication status and swRev
            HttpClientResponse userResponse = await client.GetResponse();

            #endregion

            // Failures return false with a message, and DoNextStep then shows that message and
            // ends the run. An empty response body counts as no record for the user.
            try
            {
                // new result object for response to access Error bool
                if (!userResponse.Error && userResponse.Response?.Length > 0)
                {                    
                    // Parse the resulting JSON string into C# objects
                    dynamic UpdaterUser = JToken.Parse(userResponse.Response);

                    // Is the user still active? (if yes, find info, if no: send message and do not allow update.)
                    if ((bool)(UpdaterUser?.isActive ?? false))
                    {
                        // A missing isActive value counts as inactive. Missing legacyUserId or
                        // swRev values fall back to 0 and "", and an unparsable revision also
                        // becomes 0.
                        iUserId = (int)(UpdaterUser?.legacyUserId ?? 0);

                        string swRev = UpdaterUser?.swRev ?? "";

                        _dblSwRev = Double.TryParse(swRev, out _dblSwRev) ? _dblSwRev : 0;
                    }
                    else
                    {
                        sMsg = String.Format("User '{0}' is no longer active. No update will take place.", _dbSetupForm_InfoFromN1Engine.SelectedConnection.Username);

                        return new Tuple<bool, string>(false, sMsg);
                    }
                }
                else
                {
                    sMsg = String.Format("No record was found corresponding to the name: {0}. No update will take place.", _dbSetupForm_InfoFromN1Engine.SelectedConnection.Username);

                    return new Tuple<bool, string>(false, sMsg);
                }

                // From here sMsg gathers one line per listed file for the status box.
                sMsg = "";
                string sNewLine = "";
                _nFilesToBeUpdated = 0;
                _nFilesThatHaveBeenUpdated = 0;

                #region calling latest sw revisions from api

                var path = $"{ apiBaseUrl }/api/V1/util/GetLatestSoftwareRevisionsForExcel";
                
                N1ApiClient clientPost = new N1ApiClient(authEndPoint
                    , path                    
                    , _dbSetupForm_InfoFromN1Engine.SelectedConnection.Username
                    , _dbSetupForm_InfoFromN1Engine.SelectedConnection.Password);

                // The search sends the user's revision and legacy id. The response is a JSON array
                // of N1File rows, and the updater's own executable is skipped (compared
                // case-insensitively).
                ExcelSoftwareRevisionSearchModel excelSoftwareRevisionSearchModel = new ExcelSoftwareRevisionSearchModel { SwRev = _dblSwRev, UserId = iUserId};

                HttpClientResponse postResponse = await clientPost.PostAsJson(excelSoftwareRevisionSearchModel);

                if (!postResponse.Error)
                {
                    var jArray = JArray.Parse(postResponse.Response);
                  
                    var fileDetails = jArray.ToObject<N1File[]>();

                    foreach (N1File row in fileDetails)
                    {
                        if (string.Compare(row.filename, "N1_Updater.exe", true) != 0)
                        {
                            SwUpdate su = new SwUpdate(row);
                            string sFileName2Show = _bShowVersions ? su.FileNamePrepended : su.FileName;
                            // A non-empty problem string is reported after the file name and keeps
                            // the file out of the queue. Otherwise IsUpdateNeeded decides whether
                            // it is queued.
                            string sProblemString = su.CheckNeedForUpdate();
                            if (sProblemString.Length > 0)
                            {

                                sMsg = sMsg + sNewLine + sFileName2Show + sProblemString;
                            }
                            else
                            {
                                if (su.IsUpdateNeeded)
                                {
                                    // Only queued files add to the byte total, so progress
                                    // reflects what will actually be downloaded.
                                    _lstUpdates.Add(su);
                                    if (string.Compare(row.filename, "mysql-connector-odbc-5.3.4-win32.msi", true) == 0)
                                    {
                                        runOdbcInstaller = true;
                                    }
                                    _iTotalBytesToDownload += su.FileSize;
                                    // The "* " prefix marks files that need an update. Files that
                                    // do not get two spaces instead, so the names line up.
                                    sMsg = sMsg + sNewLine + "* " + sFileName2Show + " needs update";
                                }
                                else
                                {
                                    sMsg = sMsg + sNewLine + "  " + sFileName2Show + " does not need update";
                                }
                            }
                            // Empty before the first listed file, so the list starts without a
                            // leading blank line.
                            sNewLine = Environment.NewLine;
                        }
                    }
                }
                else
                {
                    // An error response's body becomes the exception message, which the catch
                    // below wraps into the text shown to the user.
                    throw new Exception(postResponse.Response);
                }

                #endregion

                return new Tuple<bool, string>(true, sMsg);
            }
            catch (Exception e)
            {
                sMsg = "The following error occurred while attempting to access 'GetLatestSwRevs'." + Environment.NewLine +
                        "Please try this again in a few minutes and if the problem persists, it to Lorlanex Support:" + Environment.NewLine +
                        e.Message;
                return new Tuple<bool, string>(false, sMsg);
            }
        }   // async Task<Tuple<bool, string>> GetList(string sMsg)

        #region Events

        private void btnGo_Click(object sender, EventArgs e)
        {
            // The normal run: downloads updates and shows plain file names.
            GoAction(false, false);
        }   // private void btnGo_Click(object sender, EventArgs e)

        private void picLogo_DoubleClick(object sender, EventArgs e)
        {
            // Same full update as GO, but the status list shows FileNamePrepended names.
            GoAction(true, false);  // This is as though they have clicked the "OK" button
        }   // private void picLogo_DoubleClick(object sender, EventArgs e)

        private void btnGoLoadListOnly_Click(object sender, EventArgs e)
        {
            // Shows version-prefixed names and stops after GetList, so no file is downloaded.
            GoAction(true, true);  
        }   // private void btnGoLoadListOnly_Click(object sender, EventArgs e)


        /// <summary>
        /// Starts a run only when idle. DoNextStep is not awaited, so this returns at once while
        /// the steps go on through the form's message loop. Exceptions inside DoNextStep are not
        /// caught here; its own catch handles them.
        /// </summary>
        async Task GoAction(bool bShowVersion, bool bListOnly)
        {
            _bShowVersions = bShowVersion;
            try
            {
                if (_eNextStep != eeSteps.Finished)
                {
                    MessageBox.Show("There is already an Update in process. Please wait for this to continue before restarting it.");
                    return;
                }
                else
                {
                    _bLoadListOnly = bListOnly;
                    bContinue = true;
                    _eNextStep = eeSteps.Start;
                    txtStatus.Text = "";

                    DoNextStep();   // Start the steps, but don't wait for them to finish
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Unhandled Exception in Go module: {0}{1}{2}{3}", Environment.NewLine, ex.Message, Environment.NewLine, ex.StackTrace));
            }
        }   // void GoAction(bool bShowVersion, bool bListOnly)

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Confirming moves the run to Finished before closing. The loop's next pass then shows
            // its summary, and FormClosing, raised by Close in CleanUp, sees an idle form and does
            // not ask again.
            if (_eNextStep != eeSteps.Finished)
            {
                if (MessageBox.Show("An update is in process and not complete. Do you want to cancel the update?", "Cancel Easy Update", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _eNextStep = eeSteps.Finished;
                    CleanUp();
                }
            }
            else
            {
                CleanUp();
            }
        }   // private void btnDone_Click(object sender, EventArgs e)

        /// <summary>
        /// Close raises FormClosing first, and with the step now Finished that handler does the
        /// same template work. By the time the lines below run, the My folder already exists, so
        /// nothing is copied a second time.
        /// </summary>
        private void CleanUp()
        {
            this.Close();
            string defaultTemplates = SwUpdate.GetDefaultTemplatesDirectory();
            if (_dblSwRev > 43.99)
            {
                File.Delete(defaultTemplates + "N1Appraisal.xls");
            }

            // Now rename and make copies 
            string myTemplates = defaultTemplates.Replace("Default", "My");

            // Files are copied only when the folder is first created. Only top-level files are
            // copied, and an existing folder is left as it is.
            if (!Directory.Exists(myTemplates))
            {
                Directory.CreateDirectory(myTemplates);

                string[] files = Directory.GetFiles(defaultTemplates);

                foreach (string s in files)
                {
                    File.Copy(s, Path.Combine(myTemplates, Path.GetFileName(s)));
                }
            }
        }

        private void F_N1Updater_Resize(object sender, EventArgs e)
        {
            // Keeps the status box and progress bar 40 pixels narrower than the form, and the box
            // 230 pixels shorter to leave room for the controls above it. Example: a form 700 wide
            // gives a 660-pixel box.
            txtStatus.Width = this.Width - 40;
            progBar.Width = txtStatus.Width;
            txtStatus.Height = this.Height - 230;
        }

        private void F_N1Updater_Load(object sender, EventArgs e)
        {
            _dbSetupForm_InfoFromN1Engine = new C_DbSetup();

            // A cancelled setup closes the form at once. Otherwise credentials are asked for, and
            // a second time if either is empty.
            if (_dbSetupForm_InfoFromN1Engine.IsSetupCancelled == false)
            {

                SwUpdate.DefaultTemplatePath = _dbSetupForm_InfoFromN1Engine.DefaultTemplates;

                // Collect a username and password from the user
                F_GetDatabaseAndUser f = new F_GetDatabaseAndUser();
                f.ShowForm(_dbSetupForm_InfoFromN1Engine, false);

                // If SelectedConnection is null, both tests evaluate to null rather than true, so
                // the retry is skipped and the null check below closes the form.
                if (_dbSetupForm_InfoFromN1Engine.SelectedConnection?.Username.Length == 0 || _dbSetupForm_InfoFromN1Engine.SelectedConnection?.Password.Length == 0)
                {
                    if (f.ShowForm(_dbSetupForm_InfoFromN1Engine, false) == false)
                    {
                        Close();
                    }
                }
                

                if (_dbSetupForm_InfoFromN1Engine.SelectedConnection == null ||
                    _dbSetupForm_InfoFromN1Engine.SelectedConnection.Username.Length == 0 ||
                    _dbSetupForm_InfoFromN1Engine.SelectedConnection.Password.Length == 0)
                {
                    MessageBox.Show("Credentials were not entered, so the program is being closed. Please try again later.");
                    Close();
                    return;
                }
                // The label shows the connection name and username that GetList will use.
                lblInfo.Text = String.Format("Connection = '{0}' Username = '{1}'",
                    _dbSetupForm_InfoFromN1Engine.SelectedConnection.ConnectionName,
                    _dbSetupForm_InfoFromN1Engine.SelectedConnection.Username);
            }
            else
            {
                Close();
            }
        }   // private void F_N1Updater_Load(object sender, EventArgs e) 

        private void btnSetup_Click(object sender, EventArgs e)
        {
            F_GetDatabaseAndUser f = new F_GetDatabaseAndUser();
            // Edits the same setup object in place, so a later GetList uses whatever is chosen
            // here. The second argument is true here, unlike in Load.
            f.ShowForm(_dbSetupForm_InfoFromN1Engine, true);
        }   // private void btnSetup_Click(object sender, EventArgs e)

        public void F_N1Updater_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // While a run is active the user must confirm. Declining sets e.Cancel and keeps the
            // form open, and confirming moves the run to Finished before the template work.
            if (_eNextStep != eeSteps.Finished)
            {
                if (MessageBox.Show("An update is in process and not complete. Do you want to cancel the update?", "Cancel Easy Update", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _eNextStep = eeSteps.Finished;
                    this.Close();
                    string defaultTemplates = SwUpdate.GetDefaultTemplatesDirectory();
                    if (_dblSwRev > 43.99)
                    {
                        File.Delete(defaultTemplates + "N1Appraisal.xls");
                    }

                    // Now rename and make copies 
                    string myTemplates = defaultTemplates.Replace("Default", "My");

                    if (!Directory.Exists(myTemplates))
                    {
                        Directory.CreateDirectory(myTemplates);

                        string[] files = Directory.GetFiles(defaultTemplates);

                        foreach (string s in files)
                        {
                            File.Copy(s, Path.Combine(myTemplates, Path.GetFileName(s)));
                        }
                    }
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                // Idle closing runs the same template work: for revisions above 43.99 it deletes
                // N1Appraisal.xls from the default templates, and it fills the My folder once if
                // that folder is missing.
                string defaultTemplates = SwUpdate.GetDefaultTemplatesDirectory();
                if (_dblSwRev > 43.99)
                {
                    File.Delete(defaultTemplates + "N1Appraisal.xls");
                }

                // Now rename and make copies 
                string myTemplates = defaultTemplates.Replace("Default", "My");

                if (!Directory.Exists(myTemplates))
                {
                    Directory.CreateDirectory(myTemplates);

                    string[] files = Directory.GetFiles(defaultTemplates);

                    foreach (string s in files)
                    {
                        File.Copy(s, Path.Combine(myTemplates, Path.GetFileName(s)));
                    }
                }
            }

        }   // public void F_N1Updater_FormClosing(Object sender, FormClosingEventArgs e)

        #endregion
    }
}

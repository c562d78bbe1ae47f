using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;

namespace N1_Updater
{
	/// <summary>
	/// One file from the update list: where it goes, its revision, size and server timestamp, and
	/// whether it must be replaced or added.
	/// </summary>
	class SwUpdate
	{
		public const string SUCCESS = " successfully replaced.";
		public const string SUCCESSADD = " successfully added.";
		public const string FAILURE = " could not be updated.";
		public const string FAILUREADD = " could not be added.";
		public const string UP_TO_DATE = " is up to date.";
		public const string DATE_FAIL = " has wrong date.";

		/// <summary>
		/// Files are fetched from here under their versioned name, FileNamePrepended.
		/// </summary>
		private static string RootPath = @"https://downloads.example/Updater/";

		public static string DefaultTemplatePath;

		public double SwRev { get; set; }
		public string DestFolder { get; set; }
		public string FileName { get; set; }
		public string NameWithoutSpaces
		{
			get { return FileName.Replace(" ", ""); }
		}
		public int FileSize { get; set; }
		public DateTime DateModified { get; set; }
		public string FileNamePrepended
		{
			get
			{
				// This versioned name is used on the server and as the temporary local name. SwRev
				// 12.05 gives major 12 and minor round(5.0000…) = 5, so "My File.dot" becomes
				// "012_05_MyFile.dot". Rounding rather than truncating absorbs the floating error
				// in 12.05 - 12.
				int iMajor = (int)Math.Floor(SwRev);
				int iMinor = (int)Math.Round(100 * (SwRev - iMajor));
				string sResult = String.Format("{0:000}_{1:00}_" + NameWithoutSpaces, iMajor, iMinor);
				return sResult;
			}
		}
		public bool IsUpdateNeeded { get; set; }
		public bool IsFileNeeded { get; set; }

		public SwUpdate(N1File file)
		{
			double dTmp;
			// An unparsable revision or size falls back to 0. A bad date makes Convert.ToDateTime
			// throw, and a null date yields DateTime.MinValue.
			SwRev = Double.TryParse(file.swRev, out dTmp) ? dTmp : 0;
			int iTmp;
			FileSize = Int32.TryParse(file.fileSize, out iTmp) ? iTmp : 0;
			DestFolder = file.destFolder;
			FileName = file.filename;
			DateModified = Convert.ToDateTime(file.fileDateTime);
		}

		/// <summary>
		/// Sets IsUpdateNeeded and IsFileNeeded for DoUpdateIfNeeded. Returns "" or an error text
		/// for display.
		/// </summary>
		public string CheckNeedForUpdate()
		{
			FileInfo fileInfo = null;
			IsUpdateNeeded = false;
			IsFileNeeded = false;

			// If the object is in the AppRoaming, but it is for startup, find the startup folder
			string sDir = SwUpdate.ParseDirectory(DestFolder);
			// Word is started only when the roaming startup folder is missing.
			if (DestFolder == @"(AppRoaming)\Microsoft\Word\STARTUP" && sDir == null)
			{
				try
				{
					sDir = GetWordStartupDirectory();
				}
				catch (Exception ex)
				{
					MessageBox.Show(string.Format("Could not find MS Word startup folder: {0}{1}", Environment.NewLine, ex.Message));
					return "Could not find word startup folder.";
				}
			}
			if (sDir == null)
				return " Directory not found ";
			// Rejects separators, so the name cannot reach outside sDir.
			if (!IsPlainFileName(FileName))
				return " File name is not valid ";
			string sFilePath = sDir + FileName;
			if (System.IO.File.Exists(sFilePath))
			{
				// If the date and size match don't do anything.
				// They could have different dates and the same size
				// but the checksum would be way to much overhead for an update
				// check. If necessary they could do a "check" and then
				// an "update" to fix it.
				fileInfo = new FileInfo(sFilePath);
				var span = fileInfo.LastWriteTime - DateModified;
				double dDiff = Math.Abs(span.TotalSeconds);
				// A difference under 1 s counts as equal, and so does exactly 3600 s, a one-hour
				// offset. Any other difference, including over 10000 s, needs an update.
				var iDiff = (long)dDiff;

				// If the date stamp on the file is too far off, it's
				// not a valid comparison.
				if (dDiff > 10000)
					IsUpdateNeeded = true;
				else if (iDiff < 1)
					IsUpdateNeeded = false;
				else if (iDiff > 3599L && iDiff < 3601L)
					IsUpdateNeeded = false;
				else
					IsUpdateNeeded = true;
			}
			else
			{
				IsUpdateNeeded = true;
				IsFileNeeded = true;
			}

			//Fix for 8699.  It has occurred that when file size doesn't match database,
			//file didn't get updated.  (Can't reproduce this problem, but this should protect against it.)
			if (!IsUpdateNeeded)
			{
				// This is reached only when the file exists, so fileInfo is set here.
				if (FileSize != fileInfo.Length)
				{
					IsUpdateNeeded = true;
					return " File length does not match database. Report this to DRARAVAN Support.";
				}
			}
			return "";
		}

		/// <summary>
		/// Expands a leading (ProgramFiles), (AppRoaming) or (DefaultTemplates) token. Returns the
		/// folder with a trailing backslash, or null if it does not exist. A null argument throws.
		/// </summary>
		public static string ParseDirectory(string sDir)
		{
			sDir = sDir.Trim();
			if (sDir.StartsWith("(ProgramFiles)", StringComparison.Ordinal))
			{
				// 14 and 12 are the lengths of the tokens, so the rest of the path is kept.
				sDir = GetProgramFilesX86PlusSubdirectory(sDir.Substring(14));
			}
			else if (sDir.StartsWith("(AppRoaming)", StringComparison.Ordinal))
			{
				sDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + sDir.Substring(12);
			}
			else if (sDir.StartsWith("(DefaultTemplates)", StringComparison.Ordinal))
			{
				// Anything after this token is ignored. An empty result fails the existence check
				// below and yields null.
				sDir = GetDefaultTemplatesDirectory();
			}

			// We can just return false rather than give any indication of the error
			// because if the IO.Directory.Exist(sDir) returns false it means
			// the directory doesn't exist so we can't copy the file to it.
			if (!System.IO.Directory.Exists(sDir))
				return null;

			// Add the trailing backslash if it doesn't exist.
			if (sDir.Substring(sDir.Length - 1) != "\\")
				sDir += "\\";

			return sDir;
		}

		public static string GetProgramFilesX86PlusSubdirectory(string sSubdirectory)
		{
			// An 8-byte IntPtr means a 64-bit process. PROCESSOR_ARCHITEW6432 is set only for a
			// 32-bit process on 64-bit Windows. In both cases the x86 Program Files folder is
			// used.
			string sDir;

			// If 64-bit, then "ProgramFiles(x86)"
			// If 32-bit, then "ProgramFiles"
			if (8 == IntPtr.Size || !String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")))
			{
				sDir = Environment.GetEnvironmentVariable("ProgramFiles(x86)") + sSubdirectory;
			}
			else
			{
				sDir = Environment.GetEnvironmentVariable("ProgramFiles") + sSubdirectory;
			}

			// sSubdirectory could be something like "(ProgramFiles)\Common Files\Microsoft Shared\Web Server Extensions\14\ISAPI"
			// If the "\Common Files\Microsoft Shared\Web Server Extensions\14\ISAPI" part is missing,
			// then this returns the program's assembly path
			if (!System.IO.Directory.Exists(sDir))
				sDir = Application.StartupPath;

			return sDir;
		}

		/// <summary>
		/// Replaces the file in steps, so a failed download leaves the installed file in place:
		/// remove a stale temporary copy, download under the versioned name, delete the current
		/// file, rename, then stamp the date. Every failure offers a retry. Cancel returns the
		/// "could not be added" text for a new file, else "could not be updated".
		/// </summary>
		public string DoUpdateIfNeeded()
		{
			string sDir;
			string sExtraMsg = "";

			if (!IsPlainFileName(FileName))
				return FileName + FAILURE;

			// Relies on CheckNeedForUpdate having set this flag first.
			if (!IsUpdateNeeded)
				return FileName + UP_TO_DATE;

			// When updating N1_Updater.exe, we need to refer the user
			// to download a new copy of the Excel workbook instead.
			if (0 == string.Compare(FileName, "N1_Updater.exe", true))
			{
				return "DRARAVAN Updater will be updated in DRARAVAN Workbook. ";
			}

			sDir = SwUpdate.ParseDirectory(DestFolder);
			// If the object is in AppRoaming, but it is for startup, find the startup folder
			if (DestFolder == @"(AppRoaming)\Microsoft\Word\STARTUP" && sDir == null)
			{

				try
				{
					sDir = GetWordStartupDirectory();

				}
				catch (Exception ex)
				{
					string sMessage = string.Format("Could not find MS Word startup folder: {0}{1}", Environment.NewLine, ex.Message);
					MessageBox.Show(sMessage);
					return "Could not find word startup folder.";
				}
			}
			string sErrorMsg;
			// Loops until the delete succeeds or the user cancels.
			while (System.IO.File.Exists(sDir + FileNamePrepended))
			{
				// If this is left here, then the next time it needs an update
				// it tries to copy over a file that does exist and fails.
				FileInfo fileInfo = new FileInfo(sDir + FileNamePrepended);
				try
				{
					fileInfo.Delete();
				}
				catch (Exception ex)
				{
					sErrorMsg = String.Format("Unable to delete the old file named: {0}{1}The following error was reported:{2}{3}",
									FileNamePrepended,
									Environment.NewLine,
									Environment.NewLine,
									ex.Message);
					DialogResult result = MessageBox.Show(sErrorMsg + sExtraMsg, "Retry?", MessageBoxButtons.RetryCancel);
					if (result == DialogResult.Cancel)
					{
						if (IsFileNeeded)
							return FileName + FAILUREADD;
						return FileName + FAILURE;
					}
				}
			}

			bool bRetry = true;
			while (bRetry)
			{
				try
				{
					bRetry = false;
					using (WebClient webClient = new WebClient())
					{
						// The server file and the local temporary file share the versioned name.
						webClient.DownloadFile(RootPath + FileNamePrepended, sDir + FileNamePrepended);
					}
				}
				catch (Exception ex)
				{
					sErrorMsg = String.Format("Could not download file named:{0}{1}The following error was reported:{2}{3}{4}Root Path:{5}{6}FileNamePrepended: {7}{8} Directory: {9}",
									FileNamePrepended,
									Environment.NewLine,
									Environment.NewLine,
									ex.Message,
									Environment.NewLine,
									RootPath,
									Environment.NewLine,
									FileNamePrepended,
									Environment.NewLine,
									sDir);
					DialogResult result = MessageBox.Show(sErrorMsg + sExtraMsg, "Retry?", MessageBoxButtons.RetryCancel);
					if (result == DialogResult.Cancel)
					{
						if (IsFileNeeded)
							return FileName + FAILUREADD;
						return FileName + FAILURE;
					}
					else
						bRetry = true;
				}
			}
			// Need to make sure the file deleted is closed prior to renaming.
			string sDestPath = string.Format("{0}{1}", sDir, FileName);
			FileInfo oExistingFile;
			// Retried until the delete succeeds or the dialog is cancelled. File.Move below fails
			// if the destination still exists.
			while (System.IO.File.Exists(sDestPath))
			{
				oExistingFile = new FileInfo(sDestPath);
				try
				{
					oExistingFile.Delete();
				}
				catch
				{
					F_Messages f_Messages = new F_Messages();
					DialogResult dlgResult = f_Messages.ShowForm(F_Messages.eeMessage.OfficeBusy);
					if (dlgResult == DialogResult.Cancel)
					{
						if (IsFileNeeded)
							return FileName + FAILUREADD;
						return FileName + FAILURE;
					}
				}
			}
			bRetry = true;
			while (bRetry)
				try
				{
					bRetry = false;
					File.Move(sDir + FileNamePrepended, sDir + FileName);
				}
				catch (Exception ex)
				{
					sErrorMsg = "Could not rename file named: " + FileName + ". " + System.Environment.NewLine + "The following error was reported: " + System.Environment.NewLine + ex.Message + System.Environment.NewLine;
					DialogResult result = MessageBox.Show(sErrorMsg + sExtraMsg, "Retry?", MessageBoxButtons.RetryCancel);
					if (result == DialogResult.Cancel)
					{
						if (IsFileNeeded)
							return FileName + FAILUREADD;
						return FileName + FAILURE;
					}
					else
						bRetry = true;
				}
			FileInfo fileInfo2 = new FileInfo(sDir + FileName);
			try
			{
				// Stamping the server timestamp makes the next CheckNeedForUpdate see a difference
				// under 1 s and skip the file.
				fileInfo2.LastWriteTime = DateModified;

				// N1Engine.xla is the Excel addin shared amongst all Excel based
				// workbooks (DRARAVAN and General Use).  When this addin is updated,
				// the Build Date needs to be written to the registry.
				// The DRARAVAN Install will read the date string from the registry.
				if (FileName.ToLower() == "n1engine.xla")
				{
					ModifyRegistry objReg = new ModifyRegistry();
					objReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
					objReg.SubKey = @"SOFTWARE\VB and VBA Program Settings\Lorlanex\Narrative Software";

					string sBuildDate = "Build " + String.Format("{0:M-d-yyyy h:mm tt}", DateModified);
					objReg.Write("Build", sBuildDate);
				}
			}
			catch (Exception ex)
			{
				sErrorMsg = String.Format("Could not set date for file named: {0}.{1}The following error was reported: {2}{3}{4}",
					FileName, Environment.NewLine, Environment.NewLine, ex.Message, Environment.NewLine);

				MessageBox.Show(sErrorMsg + sExtraMsg);
				return string.Format("{0}{1}", FileName, DATE_FAIL);
			}

			if (IsFileNeeded)
				return FileName + SUCCESSADD;
			return FileName + SUCCESS;
		}

		/// <summary>
		/// Starts Word through COM without a compile-time reference, reads StartupPath, then quits
		/// it. If Word is not registered, the ProgID lookup yields null and CreateInstance throws;
		/// callers catch this.
		/// </summary>
		public static string GetWordStartupDirectory()
		{
			Type wordType = Type.GetTypeFromProgID("Word.Application");
			Object wordObject = Activator.CreateInstance(wordType);

			// InvokeMember is weird, but it beats an extra reference
			// to Word just to read the object properies.
			string StartupDir = (string)wordType.InvokeMember("StartupPath",
				System.Reflection.BindingFlags.DeclaredOnly |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.NonPublic |
				System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.GetProperty,
				null, wordObject, null);

			// For some reason, even with the above .InvokeMember, there
			// are problems with creating unreferenced copies of Word
			// and never quitting.  Beats adding a Microsoft Office
			// Word 12.0 Object Library reference.
			Thread.Sleep(1000);
			// After Quit, waits up to 50 × 100 ms = 5 s until no winword process remains. Any
			// other open Word keeps it waiting the full 5 s.
			wordType.InvokeMember("Quit", BindingFlags.InvokeMethod,
			null, wordObject, null);

			// The quitting doesn't work immediately.  It's a process
			// that needs to kick off and finish.  100ms seems like
			// a good place to start but if problems arrise then
			// a longer time, or a loop may have to be implemented.
			// Since it isn't doing anything with the UI, we shouldn't
			// experience any waits if quitting takes a little longer.
			for (int i = 0; i < 50; i++)
				if (Process.GetProcessesByName("winword").Length == 0)
					break;
				else
					Thread.Sleep(100);

			// The trailing backslash lets callers append the file name directly.
			return string.Format("{0}\\", StartupDir);
		}

		/// <summary>
		/// Returns the shared templates folder, creating it if needed, or "" after showing a
		/// message. ParseDirectory then turns "" into null.
		/// </summary>
		public static string GetDefaultTemplatesDirectory()
		{
			string sMsg = "";

			// Check the Narrative 1 config for the templates directory
			ModifyRegistry objReg = new ModifyRegistry();
			objReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
			objReg.SubKey = @"SOFTWARE\VB and VBA Program Settings\Lorlanex\Narrative Software";
			string sPath = EmptyIfNull(objReg.Read("Lorlanex Templates"));
			// The registry value is joined without a separator, so it must end with a backslash.
			if (sPath.Length > 0 && System.IO.Directory.Exists(sPath))
			{
				// Make the All Users Path
				sPath = sPath + @"Default Templates\General Use\";
				if (System.IO.Directory.Exists(sPath))
					return sPath;

				string sMkDirMsg = ForceDirToExist(sPath);
				if (sMkDirMsg.Length > 0)
				{
					MessageBox.Show(sMkDirMsg);
					return "";
				}
				return sPath;
			}

			// If the config isn't valid get the user directory
			sPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (!System.IO.Directory.Exists(sPath))
			{
				sMsg = "System cannot find your 'My Documents' folder. ";
			}
			else
			{
				// Make sure the override file directory exists
				sPath = sPath + @"\Narrative1\Lorlanex Templates\Default Templates\General Use\";
				string sMkDirMsg = ForceDirToExist(sPath);
				if (sMkDirMsg.Length > 0)
					sMsg = sMkDirMsg;
			}
			if (sMsg.Length > 0)
			{
				sMsg = sMsg + " Please contact Lorlanex Support.";
				MessageBox.Show(sMsg);
				return "";
			}
			return sPath;
		}

		/// <summary>
		/// Allows a bare file name only: no separators or other invalid characters, and not "." or
		/// "..".
		/// </summary>
		private static bool IsPlainFileName(string sName)
		{
			return !String.IsNullOrEmpty(sName)
				&& sName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
				&& sName != "."
				&& sName != "..";
		}

		private static string EmptyIfNull(string sInput)
		{
			if (null != sInput)
				return sInput;
			return "";
		}

		/// <summary>
		/// Returns "" when the folder exists or was created, else the error text.
		/// </summary>
		private static string ForceDirToExist(string sDir)
		{
			if (System.IO.Directory.Exists(sDir))
				return "";
			try
			{
				System.IO.Directory.CreateDirectory(sDir);
			}
			catch (Exception ex)
			{
				string sMsg = string.Format("Could not creat directory: {0}{1}{2}", sDir, Environment.NewLine, ex.Message);
				return sMsg;
			}
			return "";
		}
		private static string GetMyTemplatesDirectory()
		{
			string sMsg = "";

			// Check the Narrative 1 config for the templates directory
			ModifyRegistry objReg = new ModifyRegistry();
			objReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
			objReg.SubKey = @"SOFTWARE\VB and VBA Program Settings\Lorlanex\Narrative Software";
			string sPath = EmptyIfNull(objReg.Read("Lorlanex Templates"));
			if (sPath.Length > 0 && System.IO.Directory.Exists(sPath))
			{
				// Make the My Templates Path
				sPath = sPath + @"My Templates\General Use\";
				if (System.IO.Directory.Exists(sPath))
					return sPath;

				string sMkDirMsg = ForceDirToExist(sPath);
				if (sMkDirMsg.Length > 0)
				{
					MessageBox.Show(sMkDirMsg);
					return "";
				}
				return sPath;
			}

			// If the config isn't valid get the user directory
			sPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (!System.IO.Directory.Exists(sPath))
			{
				sMsg = "System cannot find your 'My Documents' folder. ";
			}
			else
			{
				// Make sure the override file directory exists
				sPath = sPath + @"\Narrative1\Lorlanex Templates\My Templates\General Use";
				string sMkDirMsg = ForceDirToExist(sPath);
				if (sMkDirMsg.Length > 0)
					sMsg = sMkDirMsg;
			}
			if (sMsg.Length > 0)
			{
				sMsg = sMsg + " Please contact Lorlanex Support.";
				MessageBox.Show(sMsg);
				return "";
			}
			return sPath;
		}

	}
}

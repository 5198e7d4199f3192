/*
 * Runs a Windows setup flow for a desktop application and its Outlook add-in, all inside the
 * InstallerContext constructor. It first reads a per-user binary info file under the Documents
 * data folder and an optional settings file to decide whether the index or email cache must be
 * rebuilt. It then checks, downloads and installs prerequisites through SetupManager and modal
 * dialogs. Next it reads registry keys to detect an existing install or add-in and lets the user
 * uninstall either, which ends the run. Otherwise it writes rebuild instructions, clears the
 * add-in removal marker and starts the MSI install.
 */
namespace DorneRix.Akin.AkinInstaller {
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using DorneRix.Akin.CommonOperationsAndControls;

    /// <summary>
    /// Used as a WinForms ApplicationContext whose constructor carries out the whole setup
    /// sequence; every early exit is a plain return from the constructor after a message or dialog.
    /// </summary>
    public class InstallerContext : System.Windows.Forms.ApplicationContext {

        /// <summary>
        /// Filled from Application.ProductVersion at the start of the constructor and parsed as a
        /// Version, so a product version string that Version cannot parse throws into the outer
        /// catch.
        /// </summary>
        public static string ProductVersion = string.Empty;

        /// <summary>
        /// Folder under the user's Documents that holds the info file, the rebuild instructions and
        /// the add-in removal marker.
        /// </summary>
        private const string AkinDataDirName = "AkinData";
        /// <summary>
        /// Marker created when only the add-in is removed, and deleted on any run that reaches the
        /// install step.
        /// </summary>
        private const string RemoveAddinFileName = "REMADDIN.akn";

        /// <summary>
        /// Non-modal notice shown while the V4 prerequisite installs; kept as a field so it can be
        /// closed after InstallPrerequisite returns or from ClosePrereqInstallInfoHandler.
        /// </summary>
        private InstallationInfoForm prereqInstallInfoDialog;

        /// <summary>
        /// Steps run in a fixed order: rebuild detection, prerequisites, existing-install detection
        /// with optional uninstall, rebuild instructions, then the MSI start. The busy form opened
        /// first is closed before each modal dialog or message, and any unhandled exception lands
        /// in the outer catch.
        /// </summary>
        public InstallerContext()
            : base() {

            int ret;
            List<string> prereqList = null;
            // Set when the stored schema cannot be read or parsed, when it is newer than this
            // product version, or when a REBUILD threshold covers it; it makes the installer write
            // InitializationInstructions.akn.
            bool RebuildAtNextStart = false;
            bool EmailCacheRebuildAtNextStart = false;
            // True only once the stored schema string parses, which also guarantees
            // serverDBVersion is non-null when the settings file is read.
            bool severDBVersionNeedsToUpgrade = false;
            bool checkBuildInfo = true;

            try {

                //Display program message
                ProductInstallController.Instance.StartBusyWithOperationForm("Akin Installation Status", "Starting Akin installation. Please wait...");

                ret = 0;
                this.prereqInstallInfoDialog = null;
                // Both start as Version() (0.0) and are replaced only when a string parses.
                Version serverDBVersion = new Version();
                Version DBRebuildThresholdVersion = new Version();

                ProductVersion = System.Windows.Forms.Application.ProductVersion;
                Version newVersion = new Version(ProductVersion);

                string systemDrive = Environment.GetEnvironmentVariable("SystemDrive");

                string documentsDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                string akinWorkingDirectory = documentsDirectory + @"\" + AkinDataDirName;

                //Check if DB upgrade is needed
                #region "Check if DB upgrade is needed"
                if (Directory.Exists(akinWorkingDirectory)) {

                    // The file name embeds the Windows user name, so each user has their own; user
                    // name U gives AkinDb_UObj.dat.
                    string infoObjPath = akinWorkingDirectory + @"\AkinDb_" + System.Environment.UserName + "Obj.dat";
                    if (File.Exists(infoObjPath)) {

                        FileStream fs = null;
                        BinaryReader br = null;

                        string is64Bit = string.Empty;
                        string accessMachineName = string.Empty;
                        string dbSchemaVersion = string.Empty;

                        //Retrieve Akin access DB schema version
                        try {
                            // If a read throws, the catch closes the file and the rebuild flag
                            // records the failure.
                            fs = new FileStream(infoObjPath, FileMode.Open, FileAccess.Read);
                            // The read order must match the file's layout: a bool, then two
                            // length-prefixed strings; only the third, the schema version, is used
                            // below.
                            br = new BinaryReader(fs);

                            is64Bit = br.ReadBoolean().ToString();
                            accessMachineName = br.ReadString();
                            dbSchemaVersion = br.ReadString();

                            br.Close();
                            fs.Close();
                        }
                        catch (System.Exception err) {
                            GlobalFileOperations.TraceException(err, "Installation - Read from info object", "Error trying to read from the file:" + infoObjPath, true);
                            if (fs != null) {
                                fs.Close();
                            }
                            RebuildAtNextStart = true;
                        }

                        // After a failed read dbSchemaVersion is normally still empty, so this
                        // block is skipped, the upgrade flag stays false and the settings file is
                        // never consulted.
                        if (!string.IsNullOrEmpty(dbSchemaVersion)) {

                            try {
                                // Version needs two to four numeric parts, so a stored value such
                                // as "3" or "abc" throws here and forces a rebuild.
                                serverDBVersion = new Version(dbSchemaVersion);
                                severDBVersionNeedsToUpgrade = true;
                            }
                            catch (System.Exception err) {
                                serverDBVersion = null;
                                GlobalFileOperations.TraceException(err, "Installation - DB version", "DB schema version is invalid:" + dbSchemaVersion, true);
                                RebuildAtNextStart = true;
                            }

                            //If the sever DB isn't up to date, a full sync is unfeasable and a rebuild is neccesary.
                            if (serverDBVersion != null && newVersion < serverDBVersion) {
                                RebuildAtNextStart = true;
                            }
                        }

                    }
                    else {
                        //We have a new install here, nothing to rebuild
                        RebuildAtNextStart = false;
                    }
                }
                else {
                    //No data directory yet, we are doing the first install.
                    RebuildAtNextStart = false;
                }

                // Read only when the stored schema parsed and no rebuild is decided yet; the
                // relative path resolves against the current working directory. Each line is
                // tested for both keys, and a matching line can set a flag but nothing clears it.
                if (severDBVersionNeedsToUpgrade && !RebuildAtNextStart && File.Exists(".\\SetupFiles\\InstallSettings.inf")) {
                    FileStream settingFile = File.OpenRead(".\\SetupFiles\\InstallSettings.inf");
                    StreamReader setReader = new StreamReader(settingFile);
                    string currentSetting;
                    while ((currentSetting = setReader.ReadLine()) != null) {
                        // The key must sit at position 0, so an EMAILCACHEREBUILD= line, where
                        // REBUILD= is at index 10, is not taken as a REBUILD line. Only the text
                        // between the first and second '=' is parsed.
                        if (currentSetting.IndexOf("REBUILD=") == 0) {
                            string[] tmpArray = currentSetting.Split(new char[] { '=' });
                            if (tmpArray.Length > 1) {
                                try {
                                    DBRebuildThresholdVersion = new Version(tmpArray[1]);
                                }
                                catch (System.Exception err) {
                                    // Null makes the comparison below skip, so an unparseable
                                    // value never triggers a rebuild.
                                    DBRebuildThresholdVersion = null;
                                    GlobalFileOperations.TraceException(err, "Installation - Threshold Version", "DB Threshold Version is invalid:" + tmpArray[1], true);
                                }
                            }
                            //Check if we need to rebuild the index
                            if (DBRebuildThresholdVersion != null && DBRebuildThresholdVersion >= serverDBVersion) {
                                RebuildAtNextStart = true;
                            }
                        }
                        //Email cache
                        if (currentSetting.IndexOf("EMAILCACHEREBUILD=") == 0) {
                            string[] tmpArray = currentSetting.Split(new char[] { '=' });
                            Version Threshold = null;
                            if (tmpArray.Length > 1) {
                                try {
                                    Threshold = new Version(tmpArray[1]);
                                }
                                catch (System.Exception err) {
                                    Threshold = null;
                                    GlobalFileOperations.TraceException(err, "Installation - Threshold Version", "DB Threshold Version is invalid:" + tmpArray[1], true);
                                }
                            }
                            //Check if we need to rebuild the email cache
                            if (null != Threshold && Threshold >= serverDBVersion) {
                                // Same rule against the email cache threshold, setting a separate
                                // flag so the email cache line is written as well.
                                EmailCacheRebuildAtNextStart = true;
                            }
                        }
                    }
                    setReader.Close();
                    settingFile.Close();

                }
                #endregion

                // A non-zero return is reported with the registry permission message and ends
                // setup; on success prereqList holds the codes of prerequisites still needed,
                // empty when none.
                ret = SetupManager.CheckPrerequisite(out prereqList);
                if (0 != ret) {
                    ProductInstallController.Instance.CloseBusyWithOperationForm();
                    UserMessage ShowMessage = new UserMessage(Strings.SetupErrorTitle, Strings.RegistryAccessPermissionErrorMessage);

                    return;
                }
                // An N4 entry ends setup with the .NET 4 not-installed message before any download
                // dialog is shown.
                if (prereqList.Contains("N4")) {
                    ProductInstallController.Instance.CloseBusyWithOperationForm();
                    UserMessage ShowMessage = new UserMessage(Strings.SetupErrorTitle, Strings.DotNet4NotInstalled);
                    return;
                }
                if (prereqList.Count > 0) {

                    bool goInstall = false;

                    ProductInstallController.Instance.CloseBusyWithOperationForm();

                    PreInstallDialog dialog = new PreInstallDialog(prereqList);
                    try {
                        dialog.BringToFront();
                        dialog.TopMost = true;
                        // OK goes on to download and install; Cancel ends setup; any other result
                        // leaves goInstall false, so the prerequisites are skipped and the flow
                        // moves on to the registry checks.
                        DialogResult uninstallerExitCode = dialog.ShowDialog();
                        if (uninstallerExitCode == System.Windows.Forms.DialogResult.OK) {
                            goInstall = true;
                        }
                        else if (uninstallerExitCode == System.Windows.Forms.DialogResult.Cancel) {
                            UserMessage message = new UserMessage(Strings.StatusTitle, Strings.InstallCanceled);
                            return;
                        }
                    }
                    finally {
                        if (dialog != null) {
                            // Runs on every path, including the Cancel return above.
                            dialog.Dispose();
                        }
                    }

                    if (goInstall) {
                        DownloadStatusDialog dsd = new DownloadStatusDialog();
                        try {
                            dsd.BringToFront();
                            dsd.TopMost = true;

                            //Check/Download/Install prerequisites
                            foreach (string str in prereqList) {
                                dsd.ProductName = str;
                                DialogResult dr = dsd.ShowDialog();
                                // Cancel with a non-zero ReturnValue counts as a user cancel;
                                // Cancel with ReturnValue 0 is treated as success and the loop
                                // goes on.
                                if (dr == DialogResult.Cancel && dsd.ReturnValue != 0) {
                                    UserMessage message = new UserMessage(Strings.StatusTitle, Strings.InstallCanceled);
                                    return;
                                }

                                // Any other non-zero ReturnValue is a download failure. Only V4
                                // has a known URL, so for other codes the message shows nothing
                                // after "from"; downloadError is appended when non-empty.
                                if (dsd.ReturnValue != 0) {
                                    string downloadUrl = string.Empty;
                                    if (str == "V4") {
                                        downloadUrl = dsd.VSTO40Url;
                                    }

                                    if (!string.IsNullOrEmpty(dsd.downloadError)) {
                                        UserMessage message1 = new UserMessage(Strings.SetupErrorTitle, Strings.DownloadErrorMessage + " from " + downloadUrl + ". " +
                                            "Detail Message: " + dsd.downloadError);
                                    }
                                    else {
                                        UserMessage message2 = new UserMessage(Strings.SetupErrorTitle, Strings.DownloadErrorMessage + " from " + downloadUrl + ".");
                                    }
                                    return;
                                }
                            }
                        }
                        finally {

                            if (dsd != null) {
                                dsd.Dispose();
                            }

                        }

                        // The notice is shown non-modally before InstallPrerequisite, which runs
                        // on this same thread, and closed after it returns if the form still
                        // exists with a live handle.
                        if (prereqList.Contains("V4")) {

                            ProductInstallController.Instance.CloseBusyWithOperationForm();

                            this.prereqInstallInfoDialog = new InstallationInfoForm(Strings.StatusTitle, Strings.InstallVSTOMessage,
                                                                    10 * 1000, new Size(420, 130), false, false);
                            prereqInstallInfoDialog.Show();
                            prereqInstallInfoDialog.BringToFront();
                            prereqInstallInfoDialog.TopMost = true;
                        }

                        ret = SetupManager.InstallPrerequisite(prereqList);

                        if (prereqInstallInfoDialog != null && !prereqInstallInfoDialog.IsDisposed && prereqInstallInfoDialog.IsHandleCreated) {
                            prereqInstallInfoDialog.Close();
                        }

                        // -7 maps to the DB file I/O message, -8 to the DB file access message and
                        // any other non-zero code to the generic install error; each ends setup.
                        if (0 != ret) {

                            if (ret == -7) {
                                UserMessage message1 = new UserMessage(Strings.SetupErrorTitle, Strings.DBFileIOErrorMessage);
                            }
                            else if (-8 == ret) {
                                UserMessage message2 = new UserMessage(Strings.SetupErrorTitle, Strings.DBFileAccessErrorMessage);
                            }
                            else {
                                UserMessage message = new UserMessage(Strings.SetupErrorTitle, Strings.InstallErrorMessage);
                            }

                            return;

                        }

                        ProductInstallController.Instance.CloseBusyWithOperationForm();

                        // A modal completion notice follows a successful prerequisite install
                        // before the registry checks.
                        InstallationInfoForm prereqInstalledInfoDialog = new InstallationInfoForm(Strings.StatusTitle, Strings.InstallPrerequisiteDone, 6 * 1000, new Size(465, 160), true, false);
                        prereqInstalledInfoDialog.BringToFront();
                        prereqInstalledInfoDialog.TopMost = true;
                        prereqInstalledInfoDialog.ShowDialog();

                    }

                }

                bool isInstalled = false;
                bool isAddInInstalled = false;

                try {

                    //Check installation
                    RegistryKey Key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\DorneRix\\AkinHyperSearch", false);
                    // The same subkey is read from HKEY_CURRENT_USER; a non-empty installPath
                    // under either hive marks the product as installed.
                    RegistryKey Key64 = Registry.CurrentUser.OpenSubKey("SOFTWARE\\DorneRix\\AkinHyperSearch", false);

                    string installPath = string.Empty;

                    if (Key != null) {
                        installPath = (String)Key.GetValue("installPath");
                        Key.Close();
                    }

                    if (!string.IsNullOrEmpty(installPath)) {
                        isInstalled = true;
                    }

                    if (Key64 != null) {
                        installPath = (String)Key64.GetValue("installPath");
                        Key64.Close();
                    }

                    if (!string.IsNullOrEmpty(installPath)) {
                        isInstalled = true;
                    }



                    //Check addin installation
                    RegistryKey key3 = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\Outlook\\Addins\\DorneRix.Akin.OutlookAddIn", false);

                    if (key3 != null) {
                        string manifestPath = (String)key3.GetValue("Manifest");
                        key3.Close();
                        if (!string.IsNullOrEmpty(manifestPath)) {
                            isAddInInstalled = true;
                        }
                    }
                    else {

                        // This WOW6432Node path is tried only when the native Addins key is
                        // absent; a native key with an empty Manifest leaves the add-in counted as
                        // not installed without checking this path.
                        key3 = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Office\\Outlook\\Addins\\DorneRix.Akin.OutlookAddIn", false);

                        if (key3 != null) {
                            string manifestPath = (String)key3.GetValue("Manifest");
                            key3.Close();
                            if (!string.IsNullOrEmpty(manifestPath)) {
                                isAddInInstalled = true;
                            }
                        }

                    }

                }
                catch (System.Exception err) {

                    // A registry failure is only traced; both flags keep whatever was set before
                    // the exception, so setup may go on to a fresh install.
                    GlobalFileOperations.TraceException(err, "Uninstallation - Registry Check", "Registry access failed.", true);
                }

                //If Akin and/or outlook addin is installed, uninstallation should be prompted.
                if (isInstalled || isAddInInstalled) {

                    ProductInstallController.Instance.CloseBusyWithOperationForm();

                    UninstallationDialog uid = new UninstallationDialog(isInstalled, isAddInInstalled);
                    try {
                        uid.BringToFront();
                        uid.TopMost = true;
                        // OK with the application box checked runs the full MSI uninstall; OK with
                        // only the add-in box removes just the add-in; OK with neither falls
                        // through to the install below; Cancel ends setup.
                        DialogResult uninstallerExitCode = uid.ShowDialog();
                        if (uninstallerExitCode == DialogResult.OK) {
                            if (uid.AkinChecked) {
                                // Each running process is stopped only with consent, otherwise the
                                // uninstall is canceled; the waits, 5 s for the application and 2
                                // s for Outlook, give killed processes time to exit before msiexec
                                // runs.
                                if (InstallerContext.IsProcessRunning("Akin")) {
                                    DialogResult result = MessageBox.Show("In order to uninstall Akin we need to stop Akin first. Would you like us to stop Akin?", "Stop Akin", MessageBoxButtons.YesNo);
                                    if (result == DialogResult.Yes) {
                                        InstallerContext.KillProcess("Akin");
                                        Thread.Sleep(TimeSpan.FromSeconds(5));
                                    }
                                    else {
                                        FinishedDialog fd = new FinishedDialog("Akin uninstallation", "Akin uninstallation was canceled.", false);
                                        return;
                                    }
                                }
                                if (InstallerContext.IsProcessRunning("OUTLOOK")) {
                                    DialogResult result = MessageBox.Show("In order to uninstall Akin we need to stop Outlook. Would you like us to stop Outlook?", "Stop Outlook", MessageBoxButtons.YesNo);
                                    if (result == DialogResult.Yes) {
                                        InstallerContext.KillProcess("OUTLOOK");
                                        Thread.Sleep(TimeSpan.FromSeconds(2));
                                    }
                                    else {
                                        FinishedDialog fd = new FinishedDialog("Akin uninstallation", "Akin uninstallation was canceled.", false);
                                        return;
                                    }
                                }
                                //we are starting the MSI process for uninstallation
                                int result1 = UninstallPreviousVersion();
                                // A non-zero msiexec exit code, or -1 when msiexec.exe is missing,
                                // is reported as a failure and ends setup.
                                if (result1 != 0) {
                                    MessageBox.Show("Failed to uninstall Akin.", "Uninstallation Error.", MessageBoxButtons.OK);
                                    return;
                                }
                                // Only the message depends on AddinChecked;
                                // UninstallPreviousVersion deletes the add-in registry keys in
                                // both cases.
                                if (uid.AddinChecked) {
                                    FinishedDialog fd = new FinishedDialog("Akin uninstallation", "Akin and Outlook Add-in were uninstalled successfully.", true);
                                }
                                else {
                                    FinishedDialog fd = new FinishedDialog("Akin uninstallation", "Akin was uninstalled successfully.", true);
                                }
                                // After an uninstall the run ends without installing.
                                return;
                            }
                            else if (uid.AddinChecked) {
                                if (IsProcessRunning("Akin")) {
                                    DialogResult result = MessageBox.Show("In order to uninstall the Add-in we need to stop Akin first. Would you like us to stop Akin?", "Stop Akin", MessageBoxButtons.YesNo);
                                    if (result == DialogResult.Yes) {
                                        KillProcess("Akin");
                                        Thread.Sleep(TimeSpan.FromSeconds(5));
                                    }
                                    else {
                                        FinishedDialog fd = new FinishedDialog("Akin uninstallation", "Akin uninstallation was canceled.", false);
                                        return;
                                    }
                                }
                                if (IsProcessRunning("OUTLOOK")) {
                                    DialogResult result = MessageBox.Show("In order to uninstall Outlook addin we need to stop Outlook. Would you like us to stop Outlook?", "Stop Outlook", MessageBoxButtons.YesNo);
                                    if (result == DialogResult.Yes) {
                                        KillProcess("OUTLOOK");
                                        Thread.Sleep(TimeSpan.FromSeconds(2));
                                    }
                                    else {
                                        FinishedDialog fd = new FinishedDialog("Outlook addin uninstallation", "Outlook addin uninstallation was canceled.", false);
                                        return;
                                    }
                                }
                                try {
                                    // A registry error here ends with a message, whereas the same
                                    // call inside UninstallPreviousVersion is not caught there and
                                    // reaches the outer catch.
                                    UninstallAllOutlookAddinRegistryKeys();
                                }
                                catch (Exception) {
                                    MessageBox.Show("Failed to uninstall Akin Outlook addin.", "Uninstallation Error.", MessageBoxButtons.OK);
                                    return;
                                }

                                //cleanup Outlook Addin Cach using rundll32 method
                                Process cachcleanup = new Process();
                                ProcessStartInfo cachcleanupinfo = new ProcessStartInfo();
                                cachcleanupinfo.WindowStyle = ProcessWindowStyle.Normal;
                                cachcleanupinfo.FileName = "cmd.exe";
                                cachcleanupinfo.Arguments = "/C rundll32 dfshim CleanOnlineAppCache";
                                cachcleanup.StartInfo = cachcleanupinfo;
                                // cmd /C runs rundll32 to call CleanOnlineAppCache in dfshim,
                                // which clears the ClickOnce online application cache; the process
                                // is started and not waited for.
                                cachcleanup.Start();
                                
                                // This marker is created only when the add-in alone is removed. The
                                // data directory is created first when it does not exist.
                                Directory.CreateDirectory(akinWorkingDirectory);
                                if (!File.Exists(akinWorkingDirectory + @"\" + RemoveAddinFileName)) {
                                    // File.Create returns an open stream, closed at once so the
                                    // marker is not held open.
                                    File.Create(akinWorkingDirectory + @"\" + RemoveAddinFileName).Close();
                                }
                                FinishedDialog fd1 = new FinishedDialog("Outlook addin uninstallation", "Outlook Add-in was uninstalled Successfully.", true);
                                return;
                            }
                        }
                        else if (uninstallerExitCode == DialogResult.Cancel) {
                            UserMessage message = new UserMessage(Strings.StatusTitle, Strings.InstallCanceled);
                            return;
                        }
                    }
                    finally {
                        if (uid != null) {
                            uid.Dispose();
                        }
                    }

                }

                // FileMode.Create overwrites any earlier instructions file. The rebuild line is
                // always written, so an email-cache-only case produces both lines.
                if (RebuildAtNextStart || EmailCacheRebuildAtNextStart){

                    if (!Directory.Exists(akinWorkingDirectory)) {
                        Directory.CreateDirectory(akinWorkingDirectory);
                    }

                    FileStream fs = new FileStream(akinWorkingDirectory + @"\InitializationInstructions.akn", FileMode.Create, FileAccess.Write);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine("RebuildAtNextStart=TRUE;");
                    if (EmailCacheRebuildAtNextStart) {
                        sw.WriteLine("EmailCacheRebuildNextStart=TRUE;");
                    }

                    sw.Close();
                    fs.Close();

                }

                // Reaching this point means setup is about to install, so a marker left by an
                // earlier add-in-only removal is cleared.
                if (File.Exists(akinWorkingDirectory + @"\" + RemoveAddinFileName)) {
                    File.Delete(akinWorkingDirectory + @"\" + RemoveAddinFileName);
                }


                // The busy form closes before the MSI starts; StartMSI's return code is stored in
                // ret.
                ProductInstallController.Instance.CloseBusyWithOperationForm();

                //Install software        
                ret = SetupManager.StartMSI(checkBuildInfo);

            }
            catch (System.Exception ex) {
                ProductInstallController.Instance.CloseBusyWithOperationForm();

                string detailMessage = ex.Message;
                // The message includes the exception text and stack trace.
                UserMessage message = new UserMessage(Strings.SetupErrorTitle, Strings.GenericErrorMessage + " Detailed Message: " + detailMessage + "Stack Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Deletes the add-in's subkey from the Outlook Addins key in four places: HKCU
        /// WOW6432Node, HKCU, HKLM WOW6432Node, HKLM. Each parent is opened writable and skipped
        /// when missing. The child is opened and closed only to test that it exists, since
        /// DeleteSubKey with one argument throws on a missing key; it also throws when the child
        /// has subkeys. Exceptions propagate to the caller and leave later locations untouched.
        /// </summary>
        static private void UninstallAllOutlookAddinRegistryKeys() {

            RegistryKey key1 = Registry.CurrentUser.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Office\\Outlook\\Addins", true);

            if (key1 != null) {
                RegistryKey key2 = key1.OpenSubKey("DorneRix.Akin.OutlookAddIn");

                if (key2 != null) {
                    key2.Close();
                    key1.DeleteSubKey("DorneRix.Akin.OutlookAddIn");
                }
                key1.Close();
            }

            key1 = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office\\Outlook\\Addins", true);

            if (key1 != null) {
                RegistryKey key2 = key1.OpenSubKey("DorneRix.Akin.OutlookAddIn");

                if (key2 != null) {
                    key2.Close();
                    key1.DeleteSubKey("DorneRix.Akin.OutlookAddIn");
                }
                key1.Close();
            }

            key1 = Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Office\\Outlook\\Addins", true);

            if (key1 != null) {
                RegistryKey key2 = key1.OpenSubKey("DorneRix.Akin.OutlookAddIn");

                if (key2 != null) {
                    key2.Close();
                    key1.DeleteSubKey("DorneRix.Akin.OutlookAddIn");
                }
                key1.Close();
            }

            key1 = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\Outlook\\Addins", true);

            if (key1 != null) {
                RegistryKey key2 = key1.OpenSubKey("DorneRix.Akin.OutlookAddIn");

                if (key2 != null) {
                    key2.Close();
                    key1.DeleteSubKey("DorneRix.Akin.OutlookAddIn");
                }
                key1.Close();
            }
        }

        /// <summary>
        /// Close is sent through Invoke so it runs on the thread that owns the form's handle;
        /// Invoke blocks until it has run, and the guards skip a form that is null, disposed or has
        /// no handle.
        /// </summary>
        private void ClosePrereqInstallInfoHandler() {
            if (prereqInstallInfoDialog != null && !prereqInstallInfoDialog.IsDisposed && prereqInstallInfoDialog.IsHandleCreated) {
                prereqInstallInfoDialog.Invoke(new MethodInvoker(() => prereqInstallInfoDialog.Close()));
            }
        }

        /// <summary>
        /// Runs msiexec to remove the installed product by its MSI product code and waits, then
        /// deletes the add-in registry keys whatever the result. Returns the msiexec exit code,
        /// with 0 meaning success to the caller, or -1 when msiexec.exe is not found under the
        /// system drive's Windows\System32; the registry cleanup still runs then.
        /// </summary>
        private static int UninstallPreviousVersion() {

            string productCode = "15B0005C-A0B2-4B96-96E9-9817592A9600";

            int exitCode = -1;

            string uninstallerDirectory = Directory.GetCurrentDirectory() + @"\";

            string systemDrive = Environment.GetEnvironmentVariable("SystemDrive");

            string uninstallerCommand = systemDrive + @"\Windows\System32\msiexec.exe";

            if (File.Exists(uninstallerCommand)) {
                // Prepare the process to run
                ProcessStartInfo start = new ProcessStartInfo();

                // Enter in the command line arguments, everything you would enter after the executable name itself
                start.FileName = uninstallerCommand;
                start.WorkingDirectory = uninstallerDirectory;
                // Builds "/uninstall {code} /qb", the braced product code with /qb for msiexec's
                // basic UI.
                start.Arguments = "/uninstall " + "{" + productCode + "}" + " /qb";
                start.UseShellExecute = false;
                start.Verb = "runas";
                start.CreateNoWindow = false;

                Process uninstallProcess = new Process();
                uninstallProcess.StartInfo = start;
                uninstallProcess.Start();
                // Blocks the calling UI thread until msiexec ends, so ExitCode is final when read.
                uninstallProcess.WaitForExit();

                exitCode = uninstallProcess.ExitCode;

            }

            // Registry exceptions here propagate out of this method; in the constructor they reach
            // the outer catch.
            UninstallAllOutlookAddinRegistryKeys();

            return exitCode;
        }

        /// <summary>
        /// Case-insensitive substring match against every process name, so "OUTLOOK" also matches
        /// any longer name containing it; names containing AKINSETUP are excluded, e.g. "AkinSetup"
        /// contains "AKIN" but does not count. Returns on the first match.
        /// </summary>
        public static bool IsProcessRunning(string processName) {
            Process[] processes = Process.GetProcesses();

            foreach (Process p in processes) {
                if (p.ProcessName.ToUpperInvariant().Contains(processName.ToUpperInvariant()) && !p.ProcessName.ToUpperInvariant().Contains("AKINSETUP")) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// GetProcessesByName matches the exact name without extension, unlike the substring test
        /// in IsProcessRunning. Kill returns before the process exits, so callers sleep afterwards.
        /// Any exception, such as access denied or an already exited process, is swallowed and
        /// stops the loop, leaving later processes running.
        /// </summary>
        public static void KillProcess(string processName) {
            try {
                Process[] processArray = Process.GetProcessesByName(processName);
                if (processArray.Length > 0) {
                    for (int index = 0; index < processArray.Length; index++) {
                        processArray[index].Kill();
                    }
                }
            }
            catch {
            }
        }

    }
}

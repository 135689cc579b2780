/*
 * Runs an application update from a form: once the user is an Administrator, it waits for the
 * target program to exit, downloads an update archive into the program folder, replaces the files
 * there and ends the process. The constructor drives the whole flow: initSettings loads the flags,
 * isAdminRole gates the run, and startProcess polls running processes, checks that files can be
 * written and starts an asynchronous download. When the download completes, executeUpdate is
 * queued onto the form's thread; it deletes or checks the old files, extracts the archive, removes
 * it and stamps the executable's write time. Values from Settings win over the constructor
 * arguments, which only fill in empty settings. Every path ends in closeApp, which calls
 * Environment.Exit with code 0, or -1 when a message was shown.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using Ionic.Zip;
using System.Net;
using System.Diagnostics;
using System.Security.Principal;
using AppUpdater.Properties;
using System.Collections.Specialized;
using System.Configuration;
using System.Security.AccessControl;

namespace AppUpdater
{
    public partial class AppUpdaterUI : Form
    {
        /// <summary>
        /// Only "1" keeps an existing .config file from being overwritten during extraction;
        /// initSettings may replace the default "0".
        /// </summary>
        string m_strProtectCfg = "0";
        /// <summary>
        /// Only "1" makes executeUpdate delete the replaceable files before extracting; otherwise
        /// it only checks them again.
        /// </summary>
        string m_strDelFiles = "0";

        /// <summary>
        /// The fields must be set before initSettings and startProcess read them. On the refusal
        /// and failure paths, closeApp ends the process, so the constructor does not return.
        /// </summary>
        public AppUpdaterUI(string strExecName, string strExecDt, string strDwnPath)
        {
            this.m_strExecName = strExecName;
            this.m_strExecDt = strExecDt;
            this.m_strDwnPath = strDwnPath;
                       
            InitializeComponent();
            
            initSettings();
            
            if (isAdminRole()) {
                startProcess();
            } else {
                    closeApp("La mise à jour de l'application n'est pas possible, vous devez posséder le droit \"Administrateur\". Veuillez contacter votre personne ressource en informatique afin de poursuivre la mise à jour.");
            }
        }
        
        /// <summary>
        /// Show is needed because this runs inside the constructor, before the form would normally
        /// appear. The wait loop checks up to 25 times, 200 ms apart, so it waits about five
        /// seconds for the program to close.
        /// </summary>
        public void startProcess()
        {
            DateTime dtExec = DateTime.UtcNow;
            string   strExec = getExecName();
            int i = 0;
            
            Show();
            
            changeDisplay("Vérification des processus en cours...");
            while (i < 25 && IsProcessOpen(Path.GetFileNameWithoutExtension(strExec))) {
                i++;
                System.Threading.Thread.Sleep(200);
            }
            
            if (i == 25)
            {
                closeApp("La mise à jour n'est pas possible car il y a déjà une instance du programme (" + getExecName() + ") en cours d'exécution. Veuillez fermer les fenêtres et réessayer.");
                return;
            }
            
            string strPath = getDownloadPath();
            WebClient objWc = new WebClient();
            // Directory.GetFiles without options lists only the top level of the program folder,
            // so files in subfolders are neither checked nor deleted.
            string[] files  = Directory.GetFiles(Application.StartupPath);
            
            changeDisplay("Pré-vérifications en cours...");
            // A dry run with bDelete false: every file that would be replaced must open for
            // read/write, or the update stops before anything is downloaded.
            if (!validFiles(files, getZipName(), false)) {
                closeApp("Vous ne possédez pas les droits nécessaires pour effectuer la mise à jour. Veuillez contacter votre administrateur.");
                return;
            }
            
            if (!strPath.Trim().Equals("")) {
                objWc.DownloadProgressChanged += objWc_DownloadProgressChanged;
                objWc.DownloadFileCompleted   += objWc_DownloadFileCompleted;

                // The download runs asynchronously, so the progress and completion handlers below
                // do the rest of the work.
                objWc.DownloadFileAsync(new Uri(strPath), getZipName());
            } else {
                // Reached when neither www_path nor the constructor gave a path; no download was
                // started, so the cancel has nothing to stop.
                objWc.CancelAsync();
                closeApp("Le fichier de mise à jour n'est pas définie");
            }
        }
        
        /// <summary>
        /// www_path is used unless it is null or only whitespace, in which case the constructor's
        /// download path is returned.
        /// </summary>
        string getDownloadPath()
        {
            string strPath = Settings.Default.www_path;
            
            if (strPath == null || strPath.Trim().Equals("")) {
                strPath = m_strDwnPath;
            }
            
            return strPath;
        }

        /// <summary>
        /// Same precedence as getDownloadPath: the exe_app setting, then the constructor's
        /// executable name.
        /// </summary>
        string getExecName()
        {
            string strExec = Settings.Default.exe_app;
            
            if (strExec == null || strExec.Trim().Equals("")) {
                strExec = m_strExecName;
            }
            
            return strExec;
        }
        
        /// <summary>
        /// Uses exe_dt when positive, otherwise parses the constructor's date string; a parse
        /// failure shows its message and 0 is returned.
        /// </summary>
        long getExecDate()
        {
            long dtExec = 0;
            try {
                dtExec = Settings.Default.exe_dt;
                
                if (dtExec <= 0) {
                    dtExec = long.Parse(m_strExecDt);
                }
                
                MessageBox.Show("Erreur getExecDate AppUpdaterUI#l.125 : " + dtExec.ToString() + " => " + m_strExecDt);
            } catch (Exception e) {
                MessageBox.Show(e.Message);
            }
            
            return dtExec;
        }
        
        /// <summary>
        /// validFiles and extract both recognise the archive by this fixed path, so it is never
        /// deleted as an old file.
        /// </summary>
        string getZipName()
        {
            return Path.Combine(Application.StartupPath, "tmp.zip");
        }

        private void objWc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Example: 512000 of 1024000 bytes gives 50, so the bar shows 50 and the label "[500k
            // / 1000k]".
            double bytesIn   = double.Parse(e.BytesReceived.ToString());
            double totalBytes= double.Parse(e.TotalBytesToReceive.ToString());
            double percentage= bytesIn / totalBytes * 100;
                        
            // A server that sends no length gives a total of -1: the bar is then left as is.
            if (totalBytes > 0) {
                prgBar.Value = int.Parse(Math.Truncate(percentage).ToString());
            }
            changeDisplay("Téléchargement de la mise à jour... [" + Math.Round(bytesIn / 1024, 0) + "k / " + Math.Round(totalBytes / 1024, 0) + "k]");
        }
        
        private void objWc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A failed or cut-off download may leave a partial file: it is not unzipped.
            if (e.Error == null && !e.Cancelled && File.Exists(getZipName()) && new FileInfo(getZipName()).Length > 0)
            {
                // BeginInvoke queues executeUpdate on the form's message loop instead of running
                // it inside the download event.
                MethodInvoker invoker = new MethodInvoker(executeUpdate);

                BeginInvoke(invoker);
            } else {
                closeApp("Il n'a pas été possible de télécharger le fichier de mise à jour. Veuillez réessayer plus tard.");
            }
        }
        
        private void executeUpdate()
        {
            string[] files = Directory.GetFiles(Application.StartupPath);
            string strExecName = getExecName();
            // new Uri needs an absolute path or URI; a bare file name throws here, and the outer
            // catch ends the update with the stack trace as text.
            string strLocalExec = new Uri(strExecName).LocalPath;
            
            try {
                changeDisplay("Préparation à l'extraction...");
                // With IsDeleteFiles false this pass deletes nothing and only rechecks write
                // access; extraction then overwrites the files in place.
                if (validFiles(files, getZipName(), IsDeleteFiles()))
                {
                    changeDisplay("Extraction des données...");
                    extract(getZipName());

                    changeDisplay("Finalisation de la mise à jour...");
                    // The archive is removed only after extract returned; if extract throws, it
                    // stays on disk.
                    File.Delete(getZipName());

                    changeDisplay("Écriture de la date du fichier...");
                    DateTime dtWrite = default(DateTime);
                    // A failure to set the date only shows a message; the update is still
                    // finished.
                    try {
                        dtWrite = DateTime.Now;
                        File.SetLastWriteTimeUtc(strLocalExec, dtWrite);
                    } catch (Exception e) {
                        MessageBox.Show("Erreur de l'obtention de la date, fichier: " + strLocalExec + ": " + dtWrite + " => " + e.Message);
                    }

                    changeDisplay("Lancement de la nouvelle version...");
                    // A null text closes without a message box and exits with code 0.
                    closeApp(null);
                } else {
                    closeApp("Il a été impossible de supprimer tous les fichiers. Veuillez réessayer la mise à jour.");
                }
            } catch(Exception e) {
                closeApp(e.StackTrace, e.Message);
            }
        }

        private bool IsDeleteFiles()
        {
            return m_strDelFiles.Equals("1");
        }
        
        private bool IsProtectCfg()
        {
            return m_strProtectCfg.Equals("1");
        }

        /// <summary>
        /// A flag is copied only when its name is found in the settings collection; otherwise the
        /// default "0" stays.
        /// </summary>
        private void initSettings()
        {
            if (IsPropertyExist(Settings.Default.Properties, "delete_files")) {
                m_strDelFiles = Settings.Default.delete_files;
            }
            
            if (IsPropertyExist(Settings.Default.Properties, "protect_config")) {
                m_strProtectCfg = Settings.Default.protect_config;
            }
        }

        /// <summary>
        /// Linear scan comparing trimmed names, case-sensitive, stopping at the first match; an
        /// empty collection gives false.
        /// </summary>
        private bool IsPropertyExist(SettingsPropertyCollection objColl, string strPropName)
        {
            bool bOk = false;
            IEnumerator objEnum = objColl.GetEnumerator();
            
            while(!bOk && objEnum.MoveNext()) {
                SettingsProperty objProp = (SettingsProperty) objEnum.Current;
                
                if (objProp.Name.ToString().Trim().Equals(strPropName.Trim())) {
                    bOk = true;
                }
            }
            
            return bOk;
        }
        
        /// <summary>
        /// A file is kept as is when it is a directory, is named in files_exc, is the archive, is
        /// this updater's own executable or ends in ".config". Any other file is deleted in delete
        /// mode, or tested with CanWriteFile otherwise, and the first one still present or not
        /// writable stops the scan with false. An empty list returns true.
        /// </summary>
        private bool validFiles(string[] strFiles, string strUpdZip, bool bDelete)
        {
            FileAttributes objAttr;
            
            // Names are lowercased on both sides, so an entry "Data.DB" also keeps "DATA.db".
            // foreach over the collection needs files_exc to be non-null.
            StringCollection objFilesExp = CollectionToLower(Settings.Default.files_exc);
            bool blnOk = true;
            
            foreach(string strFile in strFiles)
            {
                objAttr = File.GetAttributes(strFile);
                
                if (
                    (objAttr & FileAttributes.Directory) != FileAttributes.Directory
                    && !objFilesExp.Contains(Path.GetFileName(strFile).ToLower())
                    && !strFile.ToLower().Equals(strUpdZip.ToLower()) 
                    && !strFile.ToLower().Equals(Application.ExecutablePath.ToLower()) 
                    && !Path.GetExtension(strFile).ToLower().Equals(".config"))
                {
                    if (bDelete) {
                        File.Delete(strFile);

                        blnOk = !File.Exists(strFile);
                        if (!blnOk) {
                            break;
                        }
                    } else {
                        if (!CanWriteFile(strFile)) {
                            blnOk = false;
                            break;
                        }
                    }
                }
            }
            
            return blnOk;
        }
        
        private static StringCollection CollectionToLower(StringCollection objColl)
        {
            StringCollection objReturn = new StringCollection();
            
            foreach(string strStr in objColl) {
                objReturn.Add(strStr.ToLower());
            }
            
            return objReturn;
        }

        /// <summary>
        /// A directory is judged by hasWriteAccessToFolder; a file is opened read/write, and a
        /// denial or an IOException, such as a file locked by another process, gives false.
        /// OpenOrCreate would create a missing file, though the files passed here come from a
        /// directory listing. The stream is closed in finally on every path.
        /// </summary>
        public static bool CanWriteFile(string strPath)
        {
            bool blnCanWrite = false;
            FileStream objFs = null;
            
            try {
                FileAttributes objAttr  = File.GetAttributes(strPath);
                
                if ((objAttr & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    blnCanWrite = hasWriteAccessToFolder(strPath);
                }
                else
                {
                    FileAccess objFileAccess = FileAccess.ReadWrite;
                    
                    objFs           = new FileStream(strPath, FileMode.OpenOrCreate, objFileAccess);
                    blnCanWrite     = objFs.CanWrite;
                }
            } catch(UnauthorizedAccessException) {
                blnCanWrite     = false;
            } catch(IOException) {
                // A file in use by another process cannot be written now.
                blnCanWrite     = false;
            } finally {
                if (objFs != null) {
                    objFs.Close();
                }
            }
            
            return blnCanWrite;
        }
        
        /// <summary>
        /// Returns true whenever the folder's access control list can be read; only an
        /// UnauthorizedAccessException gives false.
        /// </summary>
        private static bool hasWriteAccessToFolder(string folderPath)
        {
            try {
                Directory.GetAccessControl(folderPath);
                return true;
            } catch (UnauthorizedAccessException) {
                return false;
            }
        }

        /// <summary>
        /// Files are extracted into the program folder and the bar counts the entries. Example: the
        /// 3rd of 4 entries sets it to 75. A protected .config entry is skipped without moving the
        /// bar.
        /// </summary>
        public void extract(string strZip)
        {
            double x = 0;
            prgBar.Value = 0;
            
            string strStep = lblStep.Text;
            // The trailing separator makes a folder such as "C:\App" not match "C:\AppOther\".
            string strRoot = Path.GetFullPath(Application.StartupPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            
            try {
                using (ZipFile zip = ZipFile.Read(strZip))
                {                           
                    foreach (ZipEntry e in zip) {
                        x++;
                        
                        changeDisplay(strStep + " [" + x + " / " + zip.Count + "]");
                        
                        // An entry whose path leads out of the program folder (e.g. "../x") is skipped.
                        if (!Path.GetFullPath(Path.Combine(Application.StartupPath, e.FileName)).StartsWith(strRoot, StringComparison.Ordinal)) {
                            continue;
                        }
                        
                        // A protected .config entry is extracted only when no file of that name
                        // exists yet; the extension test is case-sensitive.
                        if (!(IsProtectCfg()
                            && Path.GetExtension(e.FileName).Equals(".config")
                            && File.Exists(Path.Combine(Application.StartupPath, e.FileName)))) {
                                e.Extract(Application.StartupPath, ExtractExistingFileAction.OverwriteSilently);
                                // For an entry such as "app.exe.upd", both "app.exe.upd" and
                                // "app.exe" get the rule; the name is cut at the first ".upd".
                                if (Path.GetExtension(e.FileName).Equals(".upd")) {
                                    AddFileSecurity(Application.StartupPath + "\\" + e.FileName, FileSystemRights.FullControl, AccessControlType.Allow);
                                    AddFileSecurity(Application.StartupPath + "\\" + e.FileName.Substring(0, e.FileName.IndexOf(".upd")), FileSystemRights.FullControl, AccessControlType.Allow);
                                }
                                
                            prgBar.Value = int.Parse(Math.Truncate(x / zip.Count * 100).ToString());
                        }
                    }
                }
            } catch(Exception e) {
                // Any failure, including a missing file in AddFileSecurity, is shown and then
                // rethrown to executeUpdate.
                MessageBox.Show(e.Message);
                // The caller ends the update as failed, keeping the archive.
                throw;
            }
        }
        
        /// <summary>
        /// Reads the file's access control list, adds an allow rule for the World SID with the
        /// given rights and writes the list back.
        /// </summary>
        public static void AddFileSecurity(string fileName, FileSystemRights rights, AccessControlType controlType)
        {
            // Get a FileSecurity object that represents the current security settings
            FileSecurity fSecurity = File.GetAccessControl(fileName);

            SecurityIdentifier ferdig = new SecurityIdentifier(WellKnownSidType.WorldSid, null); // Everyone
            // Add the FileSystemAccessRule to the security settings. 
            fSecurity.AddAccessRule(new FileSystemAccessRule(ferdig, rights, controlType));
            
            // Set the new access settings.
            System.IO.File.SetAccessControl(fileName, fSecurity);
        }

        /// <summary>
        /// Refresh repaints at once, because this work runs on the form's thread without returning
        /// to the message loop, as in the constructor's sleeping wait.
        /// </summary>
        private void changeDisplay(string strText)
        {
            lblStep.Text = strText;
            this.Refresh();
        }
        
        private void closeApp(string strText)
        {
            closeApp(strText, "Attention!");
        }
        
        /// <summary>
        /// If the form is already disposed, the active form, if any, owns the message box.
        /// Environment.Exit ends the process, so nothing after a closeApp call runs.
        /// </summary>
        private void closeApp(string strText, string strTitle)
        {
            Form objForm = !this.IsDisposed ? this : Form.ActiveForm;
            int intType  = 0;
            
            if (strText != null) {
                MessageBox.Show(objForm, strText, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                intType = -1;
            }
            
            Close();
            Environment.Exit(intType);
        }

        /// <summary>
        /// Names are compared case-insensitively, and a match counts only if its module path
        /// contains this program folder, so a program of the same name elsewhere is ignored.
        /// </summary>
        public bool IsProcessOpen(string name)
        {
            foreach (Process clsProcess in Process.GetProcesses()) {
                string strName;
                // Under Mono the name is read only when asked: a process that ended since the list
                // was taken (the program closing for the update) has none and is not running.
                try { strName = clsProcess.ProcessName; } catch (InvalidOperationException) { continue; }
                if (strName.ToLower().Equals(name.ToLower())) {
                    string strPathApp = clsProcess.MainModule.FileName;
                    
                    if (strPathApp.Contains(Application.StartupPath)) {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// With UAC, a non-elevated token is not in the Administrators role, so the program must
        /// run elevated.
        /// </summary>
        private bool isAdminRole()
        {
            WindowsIdentity identity    = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal  = new WindowsPrincipal(identity);
            
            return (principal.IsInRole(WindowsBuiltInRole.Administrator));
        }
        
        /// <summary>
        /// Set by the constructor and used only as fallbacks when the matching setting is empty.
        /// </summary>
        private string m_strExecName;
        private string m_strExecDt;
        private string m_strDwnPath;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The check skips the cleanup when the form has already been disposed.
            if (!IsDisposed)
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
                base.Dispose( disposing );
            }
        }
    }
}

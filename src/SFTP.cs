/*
 * Wraps Renci.SshNet's SftpClient for file transfers and remote file and directory operations on
 * one server. The constructor only stores host, port and credentials. Each method opens its own
 * connection with them, does one job and disposes the client, so no connection or state is shared
 * between calls. Failures are caught rather than thrown: download logs through clsErrorLog and
 * returns false, and the other methods return false or an empty string.
 */
using System;
using System.IO;
using Renci.SshNet;

namespace ZALDENIX.BULKBILLGENERATION.VALIDATIONCONSOLE
{
    class SFTP
    {
        /// <summary>
        /// These connection settings are set once by the constructor and read by every method to
        /// build a new SftpClient.
        /// </summary>
        string host = null;
        string username = null;
        string password = null;
        int port;

        public SFTP(string hostIP, string userName, string pass, int Port)
        {
            host = hostIP;
            username = userName;
            password = pass;
            port = Port;
        }

        public bool download(string remoteFile, string localFile)
        {
            try
            {
                string dir = Path.GetDirectoryName(localFile);
                Console.WriteLine("In SFTP: File Uploading " + dir);
                // The local folder is created first, since File.Create cannot create a file whose
                // parent directory is missing.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                   
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    // File.Create truncates an existing local file, so no old bytes are left past
                    // the new length.
                    using (var file = File.Create(localFile))
                    {
                        // Streams the remote file straight into the local file, and the null
                        // callback means no progress is reported.
                        client.DownloadFile(remoteFile, file,null);
                    }
                    client.Disconnect();
                    Console.WriteLine("In SFTP: File Uploaded " + dir);
                    return true;

                }
            }
            catch (Exception ex)
            {
                clsErrorLog.LogError(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                                      System.Reflection.MethodBase.GetCurrentMethod().Name,
                                      ex.Message, "BULKBILLING_VALIDATION_CONSOLE", ex.StackTrace);
                Console.WriteLine(ex);
                return false;
            }

        }

        /// <summary>
        /// Returns true once the file is uploaded into workingdirectory, creating any missing
        /// folders on the way. Any failure, including a missing local file, gives false and nothing
        /// is logged.
        /// </summary>
        public bool upload(string workingdirectory, string UploadFile)
        {
            Boolean result = false;
            try
            {
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    // Walks the path one level at a time and creates any missing directory, e.g.
                    // "a\\b" is checked as "/a" and then "/a/b". The length check skips segments
                    // that are only slashes.
                    string[] dics = workingdirectory.Replace("//","/").Replace("\\", "/").Split('/');
                    // Because the first segment gets a leading "/", workingdirectory is always
                    // taken from the server root, not from the login folder.
                    string checkingDIR = string.Empty;
                    for (var i = 0; i < dics.Length; i++)
                    {
                        if (checkingDIR.Length == 0)
                            checkingDIR = "/" + dics[i];
                        else
                            checkingDIR = checkingDIR + "/" + dics[i];
                        if (!client.Exists(checkingDIR) && checkingDIR.Replace("/", "").Length > 0)
                        {
                            client.CreateDirectory(checkingDIR);
                        }
                    }
                    // Changes to the normalised path built above, where the folders were created.
                    client.ChangeDirectory(checkingDIR);
                    // FileMode.Open throws when the local file is missing, and the catch turns
                    // that into false. The remote file takes the local file's name inside the
                    // directory changed to above.
                    using (var fileStream = new FileStream(UploadFile, FileMode.Open))
                    {
                        client.UploadFile(fileStream, Path.GetFileName(UploadFile));
                        client.Disconnect();
                        result = true;
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;

        }

        /// <summary>
        /// Uploads into sFTPFolder and remoteFile joined with no separator, so sFTPFolder must end
        /// with a slash. No folders are created here, so the target must already exist. Returns the
        /// remote path of the uploaded file, or an empty string on any failure.
        /// </summary>
        public string upload(string sFTPFolder, string remoteFile, string localFile)
        {
            string sResult = string.Empty;
            try
            {
                sResult = "";
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    client.ChangeDirectory(sFTPFolder + remoteFile);

                    using (var fileStream = new FileStream(localFile, FileMode.Open))
                    {
                        client.UploadFile(fileStream, Path.GetFileName(localFile));
                        client.Disconnect();
                    }
                }

                // The path is built only after a successful upload, and only "//" is collapsed in
                // each part. Example: sFTPFolder "/in/", remoteFile "bills" and localFile
                // "C:\\tmp\\a.csv" give "/in/bills/a.csv".
                sResult = sFTPFolder.Replace("//", "/") + remoteFile.Replace("//", "/") + "/" + Path.GetFileName(localFile);
            }
            catch (Exception)
            {
                sResult = "";
            }
            return sResult;
        }

        /// <summary>
        /// Deletes one remote file by its path, and returns true only when DeleteFile returned
        /// without throwing.
        /// </summary>
        public Boolean Delete(string UploadFile)
        {
            Boolean result = false;
            try
            {
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    client.DeleteFile(UploadFile);
                    client.Disconnect();
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Renames or moves a remote file, and leaves closing the session to disposal of the client
        /// instead of calling Disconnect.
        /// </summary>
        public Boolean Rename(string sActualFileName, string sRenamedFileName)
        {
            Boolean result = false;
            try
            {
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    client.RenameFile(sActualFileName, sRenamedFileName);
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Returns whether the path exists on the server as a file or a directory. A connection or
        /// login failure also gives false, so false does not prove the path is absent.
        /// </summary>
        public Boolean CheckIfFileExistsOnServer(String directoryPath)
        {
            Boolean result = false;
            try
            {
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    result = client.Exists(directoryPath);
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns true when the directory exists afterwards, whether created here or already
        /// there, and false on any failure.
        /// </summary>
        public Boolean createDirectory(string newDirectory)
        {
            Boolean result = false;
            try
            {
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    // Checking Exists first means an existing directory is not an error. The full
                    // path goes to CreateDirectory in one call, unlike the level-by-level walk in
                    // the two-argument upload.
                    if (!client.Exists(newDirectory))
                    {
                        client.CreateDirectory(newDirectory);
                    }
                    result = true;
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Reports whether the given path exists, whether it names a file or a directory. As with
        /// CheckIfFileExistsOnServer, false also covers connection failures.
        /// </summary>
        public Boolean FtpDirectoryExists(string UploadFile)
        {
            Boolean result = false;
            try
            {
                using (SftpClient client = new SftpClient(host, port, username, password))
                {
                    client.Connect();
                    if (Path.GetFileName(UploadFile).Length == 0)
                    {
                        result = client.Exists(UploadFile);
                    }
                    else
                    {
                        result = client.Exists(UploadFile);
                    }
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }



    }
}

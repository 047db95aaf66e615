/*
 * Holds FTP login details and uploads one local file over FTP. FtpServerData carries the server
 * address, user ID and password. UploadFTP uses them to send the file, under its own name, to a
 * path directly after the server address in the URI, in binary mode, copying 2048 bytes at a time
 * and asking for no keep-alive connection.
 */
using System; 
using System.IO; 
using System.Net; 

namespace Selriro.Common.ClassesDefinition
{
    public class Ftp
    {
        [Serializable()]
        public class FtpServerData
        {
            private string ftpServerIp;
            private string ftpUserID;
            private string ftpPassword;

            public string FtpServerIp
            {
                get { return ftpServerIp; }
                set { ftpServerIp = value; }
            }
            public string FtpUserID
            {
                get { return ftpUserID; }
                set { ftpUserID = value; }
            }
            public string FtpPassword
            {
                get { return ftpPassword; }
                set { ftpPassword = value; }
            }

            /// <summary>
            /// Chains to the three-argument constructor, leaving all three values null.
            /// </summary>
            public FtpServerData()
                : this(null, null, null)
            {
            }

            public FtpServerData(string ftpServerIp, string ftpUserID, string ftpPassword)
            {
                this.FtpServerIp = ftpServerIp;
                this.FtpUserID = ftpUserID;
                this.FtpPassword = ftpPassword;
            }

            public override String ToString()
            {
                // Gives user@server and leaves the password out.
                return FtpUserID + "@" + FtpServerIp;
            }
        }

        public static void UploadFTP(FtpServerData ftp, string filePath)
        {
            FileInfo objFile = new FileInfo(filePath);
            FtpWebRequest request;

            // Only the file name, not its local directory, goes into the remote path.
            request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + ftp.FtpServerIp + "/" + objFile.Name));
            request.Credentials = (ICredentials)new NetworkCredential(ftp.FtpUserID, ftp.FtpPassword);
            request.KeepAlive = false;
            request.Method = WebRequestMethods.Ftp.UploadFile;
            request.UseBinary = true;
            // The upload size is declared up front from the FileInfo length, read before the file
            // is opened.
            request.ContentLength = objFile.Length;
            int BufferSize = 2048;
            byte[] content = new byte[BufferSize];
            int dataRead;

            using (FileStream fs = objFile.OpenRead())
            {
                try
                {
                    Stream stream = request.GetRequestStream();
                    // Read returns 0 only at the end of the file, which ends the copy; each write
                    // sends just the bytes actually read.
                    dataRead = fs.Read(content, 0, BufferSize);
                    while (dataRead != 0)
                    {
                        stream.Write(content, 0, dataRead);
                        dataRead = fs.Read(content, 0, BufferSize);
                    }

                    stream.Close();
                    fs.Close();
                }
                catch
                {
                    // The bare throw rethrows with the original stack trace, and the using block
                    // still disposes the file stream.
                    throw;
                }
            }
        }

    }
}

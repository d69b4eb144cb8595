/*
 * Wraps FTP file transfers in FtpWebRequest calls. The constructor keeps a server base URI and
 * credentials. Download, upload and delete each build a new binary-mode request for one remote
 * path through the private request helper, then send it. No state changes after construction.
 */
using System;
using System.IO;
using System.Net;

namespace MPFree_Alpha
{
    public class ftp
    {
        private string host;
        private string user;
        private string pass;

        public ftp(string hostIP, string userName, string password)
        {
            host = hostIP;
            user = userName;
            pass = password;
        }

        private FtpWebRequest request(string remoteFile, string method)
        {
            FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(new Uri(new Uri(host), remoteFile));
            ftpRequest.Credentials = new NetworkCredential(user, pass);
            ftpRequest.UseBinary = true;
            ftpRequest.Method = method;
            return ftpRequest;
        }

        public void download(string remoteFile, string localFile)
        {
            using (WebResponse response = request(remoteFile, WebRequestMethods.Ftp.DownloadFile).GetResponse())
            using (FileStream local = new FileStream(localFile, FileMode.Create))
            {
                response.GetResponseStream().CopyTo(local);
            }
        }

        public void upload(string remoteFile, string localFile)
        {
            FtpWebRequest ftpRequest = request(remoteFile, WebRequestMethods.Ftp.UploadFile);
            using (Stream remote = ftpRequest.GetRequestStream())
            using (FileStream local = File.OpenRead(localFile))
            {
                local.CopyTo(remote);
            }
            // The request stream must be closed before GetResponse, which ends the upload and
            // throws WebException if the server refuses it.
            ftpRequest.GetResponse().Close();
        }

        public void delete(string remoteFile)
        {
            request(remoteFile, WebRequestMethods.Ftp.DeleteFile).GetResponse().Close();
        }
    }
}

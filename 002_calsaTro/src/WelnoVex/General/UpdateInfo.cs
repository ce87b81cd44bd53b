using System;
using System.Net;

namespace WelnoVex.General
{
    /// <summary>
    /// A library's version and the link to its version file: the file's first line is the newest version as
    /// "major.minor", an optional second line the download address
    /// </summary>
    public class UpdateInfo
    {
        private string name;
        private string url;
        private int major;
        private int minor;

        public UpdateInfo(string name, string url, int major, int minor)
        {
            this.name = name;
            this.url = url;
            this.major = major;
            this.minor = minor;
        }

        public string GetStatus()
        {
            string current = string.Format("{0} {1}.{2}", name, major, minor);
            string[] lines;
            using (WebClient client = new WebClient())
            {
                lines = client.DownloadString(url).Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            Version newest = new Version(lines[0].Trim());
            if (newest > new Version(major, minor))
            {
                string download = lines.Length > 1 ? " from " + lines[1].Trim() : string.Empty;
                return string.Format("{0}: version {1} is available{2}{3}", current, newest, download, Environment.NewLine);
            }
            return string.Format("{0}: up to date{1}", current, Environment.NewLine);
        }
    }
}

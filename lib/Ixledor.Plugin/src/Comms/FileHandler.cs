using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;

namespace Ixledor.Plugin.Comms
{
    /// <summary>
    /// A handler that serves the files under its root folder: /Name/a/b.html is root + a/b.html,
    /// and /Name/ is root + index.html. A missing file is answered 404.
    /// </summary>
    public class FileHandler : ICommsHandler
    {
        private readonly string root;

        public FileHandler(string root)
        {
            this.root = root;
        }

        public virtual string Name
        {
            get { return "files"; }
        }

        public virtual string Description
        {
            get { return "Serves files from " + root; }
        }

        public virtual void HttpRequest(HttpListenerRequest request, HttpListenerResponse response)
        {
            // The first segment of the path is the handler's name.
            string[] segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string relative = string.Join("/", segments.Skip(1).Select(Uri.UnescapeDataString));
            string path = root + (relative.Length == 0 ? "index.html" : relative);
            if (!File.Exists(path))
            {
                response.StatusCode = 404;
                return;
            }
            byte[] content = File.ReadAllBytes(path);
            response.ContentType = MimeMapping.GetMimeMapping(path);
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
        }
    }
}

/*
 * Carries a batch signing request. One upload handler, session and token are shared across a list
 * of FileInfoParam entries, and Status and Message fields sit alongside them.
 */
using System.Collections.Generic;

namespace ObsaNor.Services
{
    public class FilesSignParameter
    {
        #region Private
        private int status;
        private string message;
        private string fileUploadHandler;
        private string sessionId;
        private string jwtToken;
        /// <summary>
        /// The empty constructor leaves Files null, so callers must assign a list before iterating
        /// over it.
        /// </summary>
        private List<FileInfoParam> files;
        #endregion

        public FilesSignParameter()
        {
        }

        public int Status { get => status; set => status = value; }
        public string Message { get => message; set => message = value; }
        public string FileUploadHandler { get => fileUploadHandler; set => fileUploadHandler = value; }
        public string SessionId { get => sessionId; set => sessionId = value; }
        public string JWTToken { get => jwtToken; set => jwtToken = value; }
        public List<FileInfoParam> Files { get => files; set => files = value; }
    }
}

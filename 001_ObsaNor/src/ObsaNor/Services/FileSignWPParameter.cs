/*
 * Carries the inputs for one file signing request: session and token strings, a file name, a
 * key/value metadata list, and five integers named PAGE, LLX, LLY, WIDTH and HEIGHT.
 */
using System.Collections.Generic;

namespace ObsaNor.Services
{
    public class FileSignWPParameter
    {
        private string fileUploadHandler;
        private string sessionId;
        private string jwtToken;
        private string fileName;
        /// <summary>
        /// The list is not created here, so MetaData stays null until a caller assigns one.
        /// </summary>
        private List<KeyValue> metaData;
        private int page;
        private int llx;
        private int lly;
        private int width;
        private int height;
        public string FileUploadHandler { get => fileUploadHandler; set => fileUploadHandler = value; }
        public string SessionId { get => sessionId; set => sessionId = value; }
        public string JWTToken { get => jwtToken; set => jwtToken = value; }
        public string FileName { get => fileName; set => fileName = value; }
        public List<KeyValue> MetaData { get => metaData; set => metaData = value; }
        /// <summary>
        /// None of these integer properties checks its range, and an unset value reads as 0.
        /// </summary>
        public int PAGE { get => page; set => page = value; }
        public int LLX { get => llx; set => llx = value; }
        public int LLY { get => lly; set => lly = value; }
        public int WIDTH { get => width; set => width = value; }
        public int HEIGHT { get => height; set => height = value; }
    }
}

/*
 * Carries the inputs for a request: upload handler, session and token strings, a file name, a
 * key/value metadata list and an integer Form.
 */
using System.Collections.Generic;

namespace ObsaNor.Services
{
    public class SignCopyParameter
    {
        private string fileUploadHandler;
        private string sessionId;
        private string jwtToken;
        private string fileName;
        /// <summary>
        /// The constructor does not create this list, so MetaData stays null until it is set.
        /// </summary>
        private List<KeyValue> metaData;
        /// <summary>
        /// Form is not validated and defaults to 0.
        /// </summary>
        private int form;
        public SignCopyParameter()
        {
        }

        public string FileUploadHandler { get => fileUploadHandler; set => fileUploadHandler = value; }
        public string SessionId { get => sessionId; set => sessionId = value; }
        public string JWTToken { get => jwtToken; set => jwtToken = value; }
        public string FileName { get => fileName; set => fileName = value; }
        public List<KeyValue> MetaData { get => metaData; set => metaData = value; }
        public int Form { get => form; set => form = value; }
    }
}

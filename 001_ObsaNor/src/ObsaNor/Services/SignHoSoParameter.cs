/*
 * Carries the fields of a signing request identified by FileId, HoSoId and YeuCauId. It also holds
 * an upload handler, a token, a file name, a hash string, a signature string, and the remaining
 * string, int and bool properties, all stored as given.
 */
namespace ObsaNor.Services
{
    public class SignHoSoParameter
    {
        private string fileUploadHandler;
        /// <summary>
        /// Unlike the other parameter classes here, this one has no SessionId, and only JWTToken
        /// travels with the request.
        /// </summary>
        private string jwtToken;
        private string fileName;
        private string fileId;
        private string hoSoId;
        private string yeuCauId;
        private string type;
        /// <summary>
        /// TrangThai is an int and IsTrinhKy is a bool, so unset values read as 0 and false, while
        /// the string properties read as null.
        /// </summary>
        private int trangThai;
        private string hashHoSo;
        private string nguoiKy;
        private string serialCTS;
        private bool isTrinhKy;
        private string so;
        private string noiNhan;
        /// <summary>
        /// Signature and HashHoSo are plain strings, and this class enforces no encoding or format
        /// on them.
        /// </summary>
        private string signature;

        public string FileUploadHandler { get => fileUploadHandler; set => fileUploadHandler = value; }
        public string JWTToken { get => jwtToken; set => jwtToken = value; }
        public string FileName { get => fileName; set => fileName = value; }

        public string FileId { get => fileId; set => fileId = value; }
        public string HoSoId { get => hoSoId; set => hoSoId = value; }
        public string YeuCauId { get => yeuCauId; set => yeuCauId = value; }
        public string Type { get => type; set => type = value; }
        public int TrangThai { get => trangThai; set => trangThai = value; }
        public string HashHoSo { get => hashHoSo; set => hashHoSo = value; }
        public string NguoiKy { get => nguoiKy; set => nguoiKy = value; }
        public string SerialCTS { get => serialCTS; set => serialCTS = value; }
        public bool IsTrinhKy { get => isTrinhKy; set => isTrinhKy = value; }
        public string So { get => so; set => so = value; }
        public string NoiNhan { get => noiNhan; set => noiNhan = value; }
        public string Signature { get => signature; set => signature = value; }
    }
}

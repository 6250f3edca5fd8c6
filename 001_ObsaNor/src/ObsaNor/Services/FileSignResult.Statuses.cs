namespace ObsaNor.Services
{
    public partial class FileSignResult
    {
        /// <summary>The handlers' failures, numbered as EnumStatus numbers them (503 cancelled, 501 failed).</summary>
        public enum Statuses
        {
            Canceled = EnumStatus.CancelSelectFiles,
            Exception = EnumStatus.ErrorSign
        }

        /// <summary>Each step of a sign-and-upload form that can fail, 0 being success.</summary>
        public static class StatusCode
        {
            public const int Success = 0;
            public const int Error = 1;
            public const int LoadLocalFileError = 2;
            public const int LoadFileError = 3;
            public const int DownloadFileError = 4;
            public const int DownloadFileErrorUnexpected = 5;
            public const int DownloadFileErrorCanceled = 6;
            public const int DownloadFileErrorFromServer = 7;
            public const int ErrorFileTypeNeedPDF = 8;
            public const int UploadFileError = 9;
            public const int UploadFileErrorUnexpected = 10;
            public const int UploadFileErrorCanceled = 11;
            public const int UploadFileErrorFromServerError = 12;
            public const int ErrorDoesNotSignedYet = 13;
        }
    }

    /// <summary>The case-file form's outcome: 0 success (as FileHttpClient answers), 1 a failure at signing.</summary>
    public enum StatusCode
    {
        Success = 0,
        SignatureApp_StepOne_UnknowError = 1
    }
}

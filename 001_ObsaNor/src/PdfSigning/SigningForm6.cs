/*
 * Exposes the signing form's state to its caller: the source file path, the signed PDF's temp
 * path, the error text and the constructor's signing date, which has no setter.
 */
using System;

namespace PdfSigning
{
    partial class SigningForm6
    {

        public String SourcePath
        {
            get
            {
                return sourcePath;
            }
            set
            {
                sourcePath = value;
            }
        }

        /// <summary>
        /// Signing sets this to a new temp file, and a signing error deletes that file and sets
        /// this to empty.
        /// </summary>
        public String TempPdfPath
        {
            get
            {
                return tempPdfPath;
            }
            set
            {
                tempPdfPath = value;
            }
        }

        /// <summary>
        /// Cleared on each sign click, and set to a cancel message if still empty when Close is
        /// clicked.
        /// </summary>
        public String ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
            }
        }


        public DateTime SigningDate
        {
            get
            {
                return signingDate;
            }
        }
    }
}

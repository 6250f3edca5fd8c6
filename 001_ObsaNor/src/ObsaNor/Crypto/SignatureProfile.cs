/*
 * Holds the settings for one signature stamp: which items it shows (label, date, email,
 * organization), an image, the target page, width, height, default position and font size, plus
 * signer name, extra text and a certificate email. Each property is a plain get and set over its
 * own backing field, with no validation, change notification or defaults beyond the C# zero
 * values. ToString returns Name, so code that renders the object as text, such as a list box item,
 * shows the profile name.
 */
using System;

namespace ObsaNor.Crypto
{
    public class SignatureProfile
    {
        /// <summary>
        /// These constants name the values used for ProfileType, from -1 for none up to 4; the
        /// setter takes any int and never checks it against them.
        /// </summary>
        public const int PROFILE_TYPE_NONE = -1;
        public const int PROFILE_TYPE_SO_CV_DEN = 0;
        public const int PROFILE_TYPE_SO_CV_DI = 1;
        public const int PROFILE_TYPE_NGAY_CV_DI = 2;
        public const int PROFILE_TYPE_CA_NHAN = 3;
        public const int PROFILE_TYPE_TO_CHUC = 4;
        private String name;
        private int mode;
        private bool showLabel;
        private bool showDate;
        private bool showEmail;
        private bool showOrg;
        /// <summary>
        /// Starts at 0 on construction, which equals PROFILE_TYPE_SO_CV_DEN rather than
        /// PROFILE_TYPE_NONE, so a profile whose type is never assigned reads as that type.
        /// </summary>
        private int profileType;
        private String image;
        /// <summary>
        /// Page, width, height, position and font size are stored exactly as set; no range or sign
        /// check happens here, so 0 or negative values pass through.
        /// </summary>
        private int page;
        private int signatureWidth;
        private int signatureHeight;
        private int defaultPosition;
        private int fontSize;

        /// <summary>
        /// Signer name, extra text and certificate email are stored separately from the show flags
        /// above; nothing in this class links a flag to its value.
        /// </summary>
        private String signerName;
        private String additionalInfo;
        private String emailCert;

        /// <summary>
        /// Every field keeps its default, with false flags, zero numbers and null strings, until
        /// the setters fill it.
        /// </summary>
        public SignatureProfile()
        {

        }
        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
            }
        }
        public int Mode
        {
            get
            {
                return mode;
            }
            set
            {
                this.mode = value;
            }
        }
        public bool ShowLabel
        {
            get
            {
                return showLabel;
            }
            set
            {
                this.showLabel = value;
            }
        }
        public bool ShowDate
        {
            get
            {
                return showDate;
            }
            set
            {
                this.showDate = value;
            }
        }
        public bool ShowEmail
        {
            get
            {
                return showEmail;
            }
            set
            {
                this.showEmail = value;
            }
        }
        public bool ShowOrg
        {
            get
            {
                return showOrg;
            }
            set
            {
                this.showOrg = value;
            }
        }
        public int ProfileType
        {
            get
            {
                return profileType;
            }
            set
            {
                this.profileType = value;
            }
        }
        public String Image
        {
            get
            {
                return image;
            }
            set
            {
                this.image = value;
            }
        }
        public int Page
        {
            get
            {
                return page;
            }
            set
            {
                this.page = value;
            }
        }
        public int SignatureWidth
        {
            get
            {
                return signatureWidth;
            }
            set
            {
                this.signatureWidth = value;
            }
        }
        public int SignatureHeight
        {
            get
            {
                return signatureHeight;
            }
            set
            {
                this.signatureHeight = value;
            }
        }
        public int DefaultPosition
        {
            get
            {
                return defaultPosition;
            }
            set
            {
                this.defaultPosition = value;
            }
        }
        public int FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                this.fontSize = value;
            }
        }
        public String SignerName
        {
            get
            {
                return signerName;
            }
            set
            {
                this.signerName = value;
            }
        }
        public String AdditionalInfo
        {
            get
            {
                return additionalInfo;
            }
            set
            {
                this.additionalInfo = value;
            }
        }
        public String EmailCert
        {
            get
            {
                return emailCert;
            }
            set
            {
                this.emailCert = value;
            }
        }
        /// <summary>
        /// Returns Name as is, so a profile whose Name was never set gives null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}

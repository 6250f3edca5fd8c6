/*
 * Verifies detached signatures over a byte array and also provides a small modal text prompt. The
 * prompt only reports OK once its trimmed text is non-empty. CMSVerifier takes the content and
 * signature block and checks them in one of two ways, chosen by the Encode string. In raw mode the
 * signature value is checked directly against SignerCert. Otherwise the block is parsed as CMS
 * signed data, the signer certificate is found (falling back to SignerCert), the signing time is
 * read, and an optional embedded timestamp token is verified. Results are left in the properties,
 * so they are only meaningful after Verify or Verify2 returns without throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using PdfSigning;
using AttributeTable = Org.BouncyCastle.Asn1.Cms.AttributeTable;

namespace PdfSigning
{
    /// <summary>
    /// Modal prompt for one line of text; callers read InputText after the dialog returns OK, and
    /// OK refuses to close it while the box holds only whitespace.
    /// </summary>
    internal class InputDialog : Form
    {
        /// <summary>
        /// Never assigned a container by InitializeComponent, so it stays null and Dispose skips
        /// it.
        /// </summary>
        private IContainer components = (IContainer)null;
        private TextBox textBoxInput;
        private Label labelPrompt;
        private Button buttonOk;
        private Button buttonCancel;

        public InputDialog()
        {
            this.InitializeComponent();
            // Focuses the text box when the dialog opens, so typing can start without a click.
            this.ActiveControl = (Control)this.textBoxInput;
        }

        /// <summary>
        /// Trimmed on every read, so surrounding spaces never reach the caller: a box holding "
        /// abc " yields "abc".
        /// </summary>
        public string InputText => this.textBoxInput.Text.Trim();

        /// <summary>
        /// Closes without setting DialogResult; a form shown with ShowDialog reports Cancel when
        /// closed this way.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e) => this.Close();

        private void buttonOk_Click(
          object sender,
          EventArgs e)
        {
            // Whitespace-only input counts as empty: the message box is shown and DialogResult
            // stays unset, so the dialog remains open; otherwise setting DialogResult to OK closes
            // a modal form.
            if (string.IsNullOrEmpty(this.textBoxInput.Text.Trim()))
            {
                // The button the user presses on the message box is discarded; it only informs.
                int num = (int)MessageBox.Show(StringResources.DecodeString(2313), StringResources.DecodeString(2360), MessageBoxButtons.OK, MessageBoxIcon.Question);
            }
            else
                this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Releases the component container on explicit disposal, then lets the base form release
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the four controls, wires both click handlers, and sets AcceptButton so
        /// Enter runs the same empty-input check as clicking OK.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(InputDialog));
            this.textBoxInput = new TextBox();
            this.labelPrompt = new Label();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            this.textBoxInput.Location = new Point(12, 32);
            this.textBoxInput.Name = StringResources.DecodeString(2387);
            this.textBoxInput.Size = new Size(355, 20);
            this.textBoxInput.TabIndex = 0;
            this.labelPrompt.AutoSize = true;
            this.labelPrompt.Location = new Point(12, 16);
            this.labelPrompt.Name = StringResources.DecodeString(2404);
            this.labelPrompt.Size = new Size(80, 13);
            this.labelPrompt.TabIndex = 1;
            this.labelPrompt.Text = StringResources.DecodeString(2417);
            this.buttonOk.Location = new Point(191, 74);
            this.buttonOk.Name = StringResources.DecodeString(2446);
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = StringResources.DecodeString(2463);
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.Location = new Point(292, 74);
            this.buttonCancel.Name = StringResources.DecodeString(2472);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = StringResources.DecodeString(2491);
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.AcceptButton = (IButtonControl)this.buttonOk;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(387, 136);
            this.Controls.Add((Control)this.buttonCancel);
            this.Controls.Add((Control)this.buttonOk);
            this.Controls.Add((Control)this.labelPrompt);
            this.Controls.Add((Control)this.textBoxInput);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = (Icon)componentResourceManager.GetObject(StringResources.DecodeString(2498));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.DecodeString(2519);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringResources.DecodeString(2538);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

namespace ObsaNor
{
    /// <summary>
    /// Thrown for signature, certificate-lookup and timestamp failures; a missing SignerCert in the
    /// raw branches throws a plain Exception instead.
    /// </summary>
    public class CMSVerificationException : Exception
    {
        public CMSVerificationException(string msg)
          : base(msg)
        {
        }
    }

    /// <summary>
    /// Holds one signature and the content it covers; each verify call fills SignerCert,
    /// SigningTime, TsaCert and TspValue as side effects.
    /// </summary>
    public class CMSVerifier
    {
        private byte[] content;
        private byte[] signature;
        private Org.BouncyCastle.X509.X509Certificate signerCert;
        private Org.BouncyCastle.X509.X509Certificate tsaCert;
        /// <summary>
        /// Digest name used only by Verify's raw branch; the constructor always overwrites this
        /// initial value, defaulting to SHA256.
        /// </summary>
        private string hashAlgorithm = StringResources.DecodeString(3245);
        private string encode = "";
        /// <summary>
        /// MaxValue means not yet determined; raw branches set it to the local clock, the CMS
        /// branch to the signed attribute.
        /// </summary>
        private DateTime signingTime = DateTime.MaxValue;
        /// <summary>
        /// Stays MaxValue when no timestamp token is present, so comparing with MaxValue tells
        /// whether a verified timestamp exists.
        /// </summary>
        private DateTime tspValue = DateTime.MaxValue;

        /// <summary>
        /// Keeps both arrays by reference; sigBlock is a bare signature value or encoded CMS signed
        /// data, depending on encode.
        /// </summary>
        public CMSVerifier(byte[] content, byte[] sigBlock, string encode = "", string hashAlg = "SHA256")
        {
            this.content = content;
            this.signature = sigBlock;
            this.hashAlgorithm = hashAlg;
            this.encode = encode;
        }

        /// <summary>
        /// Both input and output: it must be set before a raw-mode check, and it is the fallback
        /// when the CMS block has no matching certificate; a match found in the block replaces it.
        /// </summary>
        public Org.BouncyCastle.X509.X509Certificate SignerCert
        {
            get => this.signerCert;
            set => this.signerCert = value;
        }

        public Org.BouncyCastle.X509.X509Certificate TsaCert => this.tsaCert;

        public DateTime SigningTime => this.signingTime;

        public DateTime TspValue => this.tspValue;

        public string Encode
        {
            get => this.encode;
            set => this.encode = value;
        }

        public void Verify()
        {
            // Raw branch: there are no signed attributes, so SigningTime can only be the moment of
            // verification.
            if (this.encode == StringResources.DecodeString(2551))
            {
                if (this.signerCert == null)
                    throw new Exception(StringResources.DecodeString(2558));
                this.signingTime = DateTime.Now;
                // Content is hashed first with hashAlgorithm, and these digest bytes, not the
                // content, are what the signer receives as the message.
                byte[] numArray = DigestUtilities.CalculateDigest(this.hashAlgorithm, this.content);
                ISigner signer = SignerUtilities.GetSigner(StringResources.DecodeString(2627));
                signer.Init(false, this.signerCert.GetPublicKey());
                signer.BlockUpdate(numArray, 0, numArray.Length);
                if (!signer.VerifySignature(this.signature))
                    throw new CMSVerificationException(StringResources.DecodeString(2654));
            }
            else
            {
                // The content is supplied separately, so sigBlock is parsed as detached signed
                // data.
                CmsSignedData cmsSignedData = new CmsSignedData((CmsProcessable)new CmsProcessableByteArray(this.content), this.signature);
                SignerInformationStore signerInfos = cmsSignedData.GetSignerInfos();
                IX509Store certificates = cmsSignedData.GetCertificates(StringResources.DecodeString(2693));
                // Only the first signer is fully processed: every path through the loop body
                // breaks, returns or throws.
                foreach (SignerInformation current in signerInfos.GetSigners())
                {
                    Org.BouncyCastle.X509.X509Certificate x509Certificate = (Org.BouncyCastle.X509.X509Certificate)null;
                    try
                    {
                        // Looks up the signer's certificate by SignerID among the certificates
                        // embedded in the block.
                        ICollection matches = certificates.GetMatches((IX509Selector)current.SignerID);
                        if (matches.Count == 0)
                        {
                            x509Certificate = this.signerCert;
                        }
                        else
                        {
                            // With several matches only the first is used, and it is written back
                            // to SignerCert for the caller.
                            IEnumerator enumerator = matches.GetEnumerator();
                            enumerator.MoveNext();
                            x509Certificate = (Org.BouncyCastle.X509.X509Certificate)enumerator.Current;
                            this.signerCert = x509Certificate;
                        }
                        if (x509Certificate == null)
                            throw new Exception(StringResources.DecodeString(2714));
                    }
                    catch
                    {
                        // Any failure in the lookup, including the null check just above, surfaces
                        // as this one exception, and the original error is dropped.
                        throw new CMSVerificationException(StringResources.DecodeString(2757));
                    }
                    // Checks the signature over the signed attributes and the content against the
                    // chosen certificate.
                    if (!current.Verify(x509Certificate))
                        throw new CMSVerificationException(StringResources.DecodeString(2654));
                    try
                    {
                        // Requires a signing-time signed attribute whose first value reads as
                        // UTCTime; a missing attribute, empty value list or other encoding throws
                        // and is reported as a failure.
                        this.signingTime = DerUtcTime.GetInstance((object)current.SignedAttributes[CmsAttributes.SigningTime].AttrValues[0]).ToAdjustedDateTime();
                    }
                    catch
                    {
                        throw new CMSVerificationException(StringResources.DecodeString(2874));
                    }
                    Org.BouncyCastle.Asn1.Cms.Attribute attribute = (Org.BouncyCastle.Asn1.Cms.Attribute)null;
                    AttributeTable unsignedAttributes = current.UnsignedAttributes;
                    // Unsigned attributes may be absent altogether, which counts the same as
                    // having no timestamp.
                    if (unsignedAttributes != null)
                        attribute = unsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken];
                    // With no token, values left from an earlier call are cleared so a stale
                    // timestamp is never reported.
                    if (attribute == null)
                    {
                        this.tsaCert = (Org.BouncyCastle.X509.X509Certificate)null;
                        this.tspValue = DateTime.MaxValue;
                        // Leaves the signer loop and the method with only the signature and
                        // signing time established.
                        break;
                    }
                    // The attribute value is itself CMS signed data, re-encoded and parsed both as
                    // generic signed data and as a TimeStampToken.
                    CmsSignedData cmsSignedData2 = new CmsSignedData(attribute.AttrValues[0].ToAsn1Object().GetEncoded());
                    TimeStampToken timeStampToken = new TimeStampToken(cmsSignedData2);
                    ICollection signers = cmsSignedData2.GetSignerInfos().GetSigners();
                    IX509Store certificates2 = timeStampToken.GetCertificates(StringResources.DecodeString(2693));
                    // As with the outer signature, only the first token signer is checked.
                    foreach (SignerInformation signerInformation in signers)
                    {
                        Org.BouncyCastle.X509.X509Certificate x509Certificate2 = (Org.BouncyCastle.X509.X509Certificate)null;
                        try
                        {
                            // Takes the first certificate matching the token signer; any error
                            // during this lookup becomes a CMSVerificationException.
                            IEnumerator enumerator3 = certificates2.GetMatches((IX509Selector)signerInformation.SignerID).GetEnumerator();
                            enumerator3.MoveNext();
                            x509Certificate2 = (Org.BouncyCastle.X509.X509Certificate)enumerator3.Current;
                            tsaCert = (Org.BouncyCastle.X509.X509Certificate)x509Certificate2;
                        }
                        catch
                        {
                            throw new CMSVerificationException(StringResources.DecodeString(2985));
                        }
                        // Verifies the token's own signature with the certificate just found.
                        if (!signerInformation.Verify(tsaCert))
                            throw new CMSVerificationException(StringResources.DecodeString(3106));
                        this.tspValue = timeStampToken.TimeStampInfo.GenTime.ToLocalTime();
                        // Returns as soon as the first token signer verifies, which also ends the
                        // outer loop.
                        return;
                    }
                    // Reached only when the token has no signers; TsaCert and TspValue then keep
                    // whatever they held before.
                    return;
                }
            }
        }

        /// <summary>
        /// Follows Verify's flow, except that raw branches feed the content itself to the signer
        /// and a second mode string selects another signer algorithm; hashAlgorithm is not used
        /// here.
        /// </summary>
        public void Verify2()
        {
            if (this.encode == StringResources.DecodeString(2551))
            {
                if (this.signerCert == null)
                    throw new Exception(StringResources.DecodeString(2558));
                this.signingTime = DateTime.Now;
                ISigner signer = SignerUtilities.GetSigner(StringResources.DecodeString(2627));
                signer.Init(false, this.signerCert.GetPublicKey());
                // The content goes in unhashed, so any hashing depends on the signer algorithm
                // named above.
                signer.BlockUpdate(this.content, 0, this.content.Length);
                if (!signer.VerifySignature(this.signature))
                    throw new CMSVerificationException(StringResources.DecodeString(2654));
            }
            else if (this.encode == StringResources.DecodeString(3203))
            {
                // Second raw mode: the same checks and SigningTime behaviour as the first, with a
                // different signer algorithm.
                if (this.signerCert == null)
                    throw new Exception(StringResources.DecodeString(2558));
                this.signingTime = DateTime.Now;
                ISigner signer = SignerUtilities.GetSigner(StringResources.DecodeString(3214));
                signer.Init(false, this.signerCert.GetPublicKey());
                signer.BlockUpdate(this.content, 0, this.content.Length);
                if (!signer.VerifySignature(this.signature))
                    throw new CMSVerificationException(StringResources.DecodeString(2654));
            }
            else
            {
                // Mirrors Verify's CMS branch step for step, so a change to one should be made to
                // the other.
                CmsSignedData cmsSignedData = new CmsSignedData((CmsProcessable)new CmsProcessableByteArray(this.content), this.signature);
                SignerInformationStore signerInfos = cmsSignedData.GetSignerInfos();
                IX509Store certificates = cmsSignedData.GetCertificates(StringResources.DecodeString(2693));
                foreach (SignerInformation current in signerInfos.GetSigners())
                {
                    Org.BouncyCastle.X509.X509Certificate x509Certificate = (Org.BouncyCastle.X509.X509Certificate)null;
                    try
                    {
                        ICollection matches = certificates.GetMatches((IX509Selector)current.SignerID);
                        if (matches.Count == 0)
                        {
                            x509Certificate = this.signerCert;
                        }
                        else
                        {
                            IEnumerator enumerator2 = matches.GetEnumerator();
                            // The flag is never read; an empty match list is already handled by
                            // the Count check above.
                            bool flag = enumerator2.MoveNext();
                            x509Certificate = (Org.BouncyCastle.X509.X509Certificate)enumerator2.Current;
                            this.signerCert = x509Certificate;
                        }
                        if (x509Certificate == null)
                            throw new Exception(StringResources.DecodeString(2714));
                    }
                    catch
                    {
                        throw new CMSVerificationException(StringResources.DecodeString(2757));
                    }
                    if (!current.Verify(x509Certificate))
                        throw new CMSVerificationException(StringResources.DecodeString(2654));
                    try
                    {
                        this.signingTime = DerUtcTime.GetInstance((object)current.SignedAttributes[CmsAttributes.SigningTime].AttrValues[0]).ToAdjustedDateTime();
                    }
                    catch
                    {
                        throw new CMSVerificationException(StringResources.DecodeString(2874));
                    }
                    Org.BouncyCastle.Asn1.Cms.Attribute attribute = (Org.BouncyCastle.Asn1.Cms.Attribute)null;
                    AttributeTable unsignedAttributes = current.UnsignedAttributes;
                    if (unsignedAttributes != null)
                        attribute = unsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken];
                    if (attribute == null)
                    {
                        this.tsaCert = (Org.BouncyCastle.X509.X509Certificate)null;
                        this.tspValue = DateTime.MaxValue;
                        // Ends verification with no timestamp data, as in Verify.
                        break;
                    }
                    CmsSignedData cmsSignedData2 = new CmsSignedData(attribute.AttrValues[0].ToAsn1Object().GetEncoded());
                    TimeStampToken timeStampToken = new TimeStampToken(cmsSignedData2);
                    ICollection signers = cmsSignedData2.GetSignerInfos().GetSigners();
                    IX509Store certificates2 = timeStampToken.GetCertificates(StringResources.DecodeString(2693));
                    foreach (SignerInformation signerInformation in signers)
                    {
                        Org.BouncyCastle.X509.X509Certificate x509Certificate2 = (Org.BouncyCastle.X509.X509Certificate)null;
                        try
                        {
                            IEnumerator enumerator3 = certificates2.GetMatches((IX509Selector)signerInformation.SignerID).GetEnumerator();
                            enumerator3.MoveNext();
                            x509Certificate2 = (Org.BouncyCastle.X509.X509Certificate)enumerator3.Current;
                            tsaCert = (Org.BouncyCastle.X509.X509Certificate)x509Certificate2;
                        }
                        catch
                        {
                            throw new CMSVerificationException(StringResources.DecodeString(2985));
                        }
                        if (!signerInformation.Verify(tsaCert))
                            throw new CMSVerificationException(StringResources.DecodeString(3106));
                        this.tspValue = timeStampToken.TimeStampInfo.GenTime.ToLocalTime();
                        return;
                    }
                    // Reached only for a token without signers, leaving the earlier TsaCert and
                    // TspValue in place.
                    return;
                }
            }
        }
    }
}

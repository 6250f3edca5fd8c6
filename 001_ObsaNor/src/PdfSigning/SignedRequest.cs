using System.Collections.Generic;
using System.Diagnostics;

namespace PdfSigning
{
    /// <summary>
    /// Immutable pair: request id and signature are set once in the constructor and only read
    /// afterwards.
    /// </summary>
    internal sealed class SignedRequest<TRequestId, TSignature>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TRequestId requestId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TSignature signature;
        [DebuggerHidden]
        public SignedRequest(TRequestId requestId, TSignature signature)
        {
            this.requestId = requestId;
            this.signature = signature;
        }

        public TRequestId yeucauid => requestId;
        public TSignature Signature => signature;

        [DebuggerHidden]
        public override bool Equals(object value)
        {
            SignedRequest<TRequestId, TSignature> other = value as SignedRequest<TRequestId, TSignature>;
            // Equal when it is the same reference, or the other is the same closed generic type
            // and both fields match by their default comparers; null or another type gives false.
            if (!(((object)this == (object)other) || ((other != null)
                        && EqualityComparer<TRequestId>.Default.Equals(requestId, other.requestId)
                        && EqualityComparer<TSignature>.Default.Equals(signature, other.signature))))
                return false;
            return true;
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {
            // Folds both field hashes into a fixed seed and multiplier, so pairs that are equal
            // under Equals always hash alike; unchecked lets the product wrap instead of throwing.
            return ((unchecked(-1282121528 * -1521134295) + EqualityComparer<TRequestId>.Default.GetHashCode(requestId)) * -1521134295) + EqualityComparer<TSignature>.Default.GetHashCode(signature);
        }

        [DebuggerHidden]
        public override string ToString()
        {
            return string.Format(null, StringResources.DecodeString(1), new object[] { requestId, signature });
        }
    }
}

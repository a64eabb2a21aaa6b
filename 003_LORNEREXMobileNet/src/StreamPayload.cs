namespace LORNEREX.Mobile.Net {

    using System;
    using System.IO;

#if !WINDOWS_PHONE_BUILD
    [Serializable]
#endif
    public sealed class StreamPayload : IPayload {

        private const string mDefaultContentType = "text/plain";

        private string mContentType;
        private readonly Stream mContent;
        private bool mAutoClose;

        public StreamPayload(Stream content, bool autoClose)
            : this(content, mDefaultContentType, autoClose) {
        }

        public StreamPayload(Stream content, string contentType, bool autoClose) {
            if (content == null || contentType == null) {
                throw new ArgumentNullException();
            }

            mContentType = contentType;
            mContent = content;
            mAutoClose = autoClose;
        }

        public static string DefaultContentType {
            get {
                return mDefaultContentType;
            }
        }

        public Stream Content {
            get {
                return mContent;
            }
        }

        public bool AutoClose {
            get {
                return mAutoClose;
            }
            set {
                mAutoClose = value;
            }
        }

        #region IPayload Members
        public string ContentType {
            get {
                return mContentType;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException();
                }

                mContentType = value;
            }
        }

        public void Serialize(Stream destination) {
            try {
                if (destination != null) {
                    mContent.CopyTo(destination);
                }
            } finally {
                if (mAutoClose) {
                    mContent.Close();
                }
            }
        }

        public void Generate(Stream source) {
            try {
                if (source != null) {
                    source.CopyTo(mContent);
                }
            } finally {
                if (mAutoClose) {
                    mContent.Close();
                }
            }
        }
        #endregion
    }
}

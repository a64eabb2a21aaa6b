namespace LORNEREX.Mobile.Net {

    using System;
    using System.Globalization;
    using System.IO;
    using System.Text;

#if !WINDOWS_PHONE_BUILD
    [Serializable]
#endif
    public sealed class StringPayload<T> : IPayload where T : IConvertible {

        private string mContentType = "text/plain";
        private Encoding mEncoding = Encoding.UTF8;
        private T mContent;
        private IFormatProvider mFormatProvider;

        public StringPayload()
            : this(CultureInfo.InvariantCulture) {
        }

        public StringPayload(T content)
            : this(content, CultureInfo.InvariantCulture) {
        }

        public StringPayload(IFormatProvider formatProvider)
            : this(default(T), formatProvider) {
        }

        public StringPayload(T content, IFormatProvider formatProvider) {
            if (formatProvider == null) {
                throw new ArgumentNullException();
            }

            mFormatProvider = formatProvider;
            mContent = content;
        }

        public T Content {
            get {
                return mContent;
            }
        }

        public IFormatProvider FormatProvider {
            get {
                return mFormatProvider;
            }
        }

        public Encoding Encoding {
            get {
                return mEncoding;
            }
            set {
                if (value == null) {
                    throw new ArgumentNullException();
                }

                mEncoding = value;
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
            if (mContent == null) {
                throw new InvalidOperationException();
            }

            if (destination != null) {
                var writer = new StreamWriter(destination, mEncoding);

                writer.Write(mContent.ToString(mFormatProvider));
                writer.Flush();
            }
        }

        public void Generate(Stream source) {
            if (source != null) {
                var reader = new StreamReader(source);

                mContent = (T)Convert.ChangeType(reader.ReadToEnd(), typeof(T), mFormatProvider);
            } else {
                mContent = default(T);
            }
        }
        #endregion
    }
}

/*
 * Keeps one mail in a local cache: a MailHeader plus an optional MailBody, each written with
 * MailCache.Serializer to its own file named by the header id under MailCache.HeaderPath or
 * MailCache.BodyPath. Save and Delete do nothing unless the mail is Valid and the id is a bare
 * file name, so every file stays inside those two folders. Equality and hashing go by the header
 * id ignoring case, with body ids also compared when both sides have a body. Ordering uses an
 * ordinal compare of the header id.
 */
using System;
using System.IO;
using AcierProtocol;
using Assets.Scripts.UI.Interfaces;
using ProtoBuf.Meta;

namespace Assets.Scripts.UI.Mail
{
	public sealed class CachedMail : IComparable, IValidated, IComparable<CachedMail>
	{
		public CachedMail(MailHeader _header)
		{
			this.Header = _header;
			this.Body = null;
		}

		public MailHeader Header { get; private set; }

		public MailBody Body { get; set; }

		/// <summary>
		/// Built on first use and then kept; e.g. id abc gives MailCache.BodyPath followed by /abc.
		/// </summary>
		private string BodyPath
		{
			get
			{
				if (string.IsNullOrEmpty(this.m_bodyPath))
				{
					this.m_bodyPath = string.Format("{0}/{1}", MailCache.BodyPath, this.Header.headerId);
				}
				return this.m_bodyPath;
			}
		}

		private string HeaderPath
		{
			get
			{
				if (string.IsNullOrEmpty(this.m_headerPath))
				{
					this.m_headerPath = string.Format("{0}/{1}", MailCache.HeaderPath, this.Header.headerId);
				}
				return this.m_headerPath;
			}
		}

		public void Save()
		{
			if (!this.Valid || !CachedMail.IsPlainFileName(this.Header.headerId))
			{
				return;
			}
			// The body is written first, and an IOException there is swallowed so the header is
			// still saved. A mail without a body writes only the header file and leaves any older
			// body file as it was.
			if (this.Body != null)
			{
				try
				{
					using (FileStream bodyStream = File.Create(this.BodyPath))
					{
						MailCache.Serializer.Serialize(bodyStream, this.Body);
					}
				}
				catch (IOException)
				{
				}
			}
			try
			{
				using (FileStream headerStream = File.Create(this.HeaderPath))
				{
					MailCache.Serializer.Serialize(headerStream, this.Header);
				}
			}
			catch (IOException)
			{
			}
		}

		public void Delete()
		{
			if (!this.Valid || !CachedMail.IsPlainFileName(this.Header.headerId))
			{
				return;
			}
			FileInfo headerFile = new FileInfo(this.HeaderPath);
			if (headerFile.Exists)
			{
				headerFile.Delete();
			}
			FileInfo bodyFile = new FileInfo(this.BodyPath);
			if (bodyFile.Exists)
			{
				bodyFile.Delete();
			}
			// Clearing the header makes Valid false, so further Save or Delete calls on this
			// instance return at once.
			this.Header = null;
			this.Body = null;
		}

		public override int GetHashCode()
		{
			// Uses the same case-insensitive rule as Equals, so ids that differ only in case hash
			// alike.
			return this.Header.headerId == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.Header.headerId);
		}

		public override string ToString()
		{
			return string.Format("CachedMail({0})", this.Header.headerId);
		}

		public bool Equals(CachedMail _other)
		{
			if (object.ReferenceEquals(_other, null))
			{
				return false;
			}
			if (object.ReferenceEquals(this, _other))
			{
				return true;
			}
			// A mail with a body never equals one without; e.g. ids A and a are equal when neither
			// has a body, but not when only one does.
			if (this.Body != null && _other.Body == null)
			{
				return false;
			}
			if (this.Body == null && _other.Body != null)
			{
				return false;
			}
			if (this.Body != null && _other.Body != null)
			{
				return this.Header.headerId.Equals(_other.Header.headerId, StringComparison.InvariantCultureIgnoreCase) && this.Body.bodyId.Equals(_other.Body.bodyId, StringComparison.InvariantCultureIgnoreCase);
			}
			return this.Header.headerId.Equals(_other.Header.headerId, StringComparison.InvariantCultureIgnoreCase);
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as CachedMail);
		}

		public int CompareTo(CachedMail other)
		{
			if (other == null)
			{
				// Any mail sorts after null.
				return 1;
			}
			return string.Compare(this.Header.headerId, other.Header.headerId, StringComparison.Ordinal);
		}

		public int CompareTo(object obj)
		{
			return this.CompareTo(obj as CachedMail);
		}

		public bool Valid
		{
			get
			{
				return this.Header != null && !string.IsNullOrEmpty(this.Header.headerId);
			}
		}

		/// <summary>
		/// Two nulls are equal, a null left side equals only a null right side, and otherwise the
		/// instance Equals decides.
		/// </summary>
		public static bool operator ==(CachedMail _lhs, CachedMail _rhs)
		{
			if (object.ReferenceEquals(_lhs, null))
			{
				return object.ReferenceEquals(_rhs, null);
			}
			return _lhs.Equals(_rhs);
		}

		public static bool operator !=(CachedMail _lhs, CachedMail _rhs)
		{
			return !(_lhs == _rhs);
		}

		/// <summary>
		/// Accepts only a bare name: no invalid file-name characters, no slash or backslash, not .
		/// or .., and unchanged by Path.GetFileName; e.g. abc passes, ../abc and a/b fail.
		/// </summary>
		private static bool IsPlainFileName(string _name)
		{
			return _name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && _name.IndexOfAny(new char[] { '/', '\\' }) < 0 && _name != "." && _name != ".." && Path.GetFileName(_name) == _name;
		}

		private string m_bodyPath;

		private string m_headerPath;
	}
}

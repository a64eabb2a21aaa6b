using System;
using System.IO;

using SharedBaseLib.Storage;

namespace Assets.Scripts.Network.Useable
{
	/// <summary>
	/// The device's storage as the shared libraries ask about it: no secondary (removable) storage here.
	/// </summary>
	public class AndroidExternalStorage : IAndroidExternalStorage
	{
		public bool IsDirectoryWritable(string _dir)
		{
			try
			{
				string probe = Path.Combine(_dir, Path.GetRandomFileName());
				File.WriteAllText(probe, string.Empty);
				File.Delete(probe);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public string SecondaryExternalStorage
		{
			get { return null; }
		}
	}
}

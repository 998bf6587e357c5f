using UnityEngine;
using System.Collections;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Unpacks a downloaded zip into a folder, a few entries per frame so the load screen keeps
/// moving. Folders of the zip are made as needed; files already there are replaced.
/// </summary>
public class UnZipClass
{
	/// <summary>
	/// Entries unpacked between two frames.
	/// </summary>
	const int cEntriesPerFrame = 4;

	public IEnumerator UnZipStream(byte[] iZipBytes, string iSavePath)
	{
		Directory.CreateDirectory(iSavePath);
		string aRoot = Path.GetFullPath(iSavePath);
		int aCount = 0;
		using (ZipInputStream aZip = new ZipInputStream(new MemoryStream(iZipBytes)))
		{
			ZipEntry aEntry;
			while ((aEntry = aZip.GetNextEntry()) != null)
			{
				string aPath = Path.GetFullPath(Path.Combine(aRoot, aEntry.Name));
				// An entry may not leave the target folder.
				if (!aPath.StartsWith(aRoot))
				{
					Debug.Log("UnZip skips " + aEntry.Name);
					continue;
				}
				if (aEntry.IsDirectory)
				{
					Directory.CreateDirectory(aPath);
				}
				else
				{
					Directory.CreateDirectory(Path.GetDirectoryName(aPath));
					using (FileStream aFile = File.Create(aPath))
					{
						aZip.CopyTo(aFile);
					}
				}
				aCount++;
				if (aCount % cEntriesPerFrame == 0)
				{
					yield return null;
				}
			}
		}
	}
}

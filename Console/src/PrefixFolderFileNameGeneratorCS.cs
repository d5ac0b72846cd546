/*
 * Files each upload under a folder named by its name's first character, so "report.txt" becomes
 * "r\report.txt", swapping in a random name when the client name is empty or only dots.
 */
using Krystalware.SlickUpload.Providers;
using System.IO;

public class PrefixFolderFileNameGeneratorCS : IFileNameGenerator
{
	public string GenerateFileName(Krystalware.SlickUpload.UploadedFile file)
	{	
		string name = Path.GetFileName(file.ClientName ?? string.Empty);

		if (name.Trim('.').Length == 0)
			name = Path.GetRandomFileName();

		return Path.Combine(name.Substring(0, 1), name);
	}
}

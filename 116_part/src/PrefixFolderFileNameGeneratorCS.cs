using Krystalware.SlickUpload.Providers;
using System.IO;

public class PrefixFolderFileNameGeneratorCS : IFileNameGenerator
{
	public string GenerateFileName(Krystalware.SlickUpload.UploadedFile file)
	{	
		return Path.Combine(file.ClientName.Substring(0, 1), file.ClientName);
	}
}

using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

internal sealed class EmbeddedResourceReader
{
	/// <summary>
	/// Any failure, including a missing resource, yields an empty string instead of an exception.
	/// </summary>
	public static string ReadEmbeddedText()
	{
		try
		{
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceStrings.GetString(-903214817)))
			{
				using (StreamReader streamReader = new StreamReader(stream))
				{
					return streamReader.ReadToEnd();
				}
			}
		}
		catch (Exception)
		{
		}
		return string.Empty;
	}
}

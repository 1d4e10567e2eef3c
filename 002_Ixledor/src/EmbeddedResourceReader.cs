/*
 * Reads an embedded resource of the running assembly as text. Any exception, including the one
 * raised for a missing resource, yields an empty string.
 */
using System;
using System.IO;
using System.Reflection;

internal sealed class EmbeddedResourceReader
{
	public static string ReadEmbeddedText()
	{
		try
		{
			using (Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringLookup.Get(1249652626)))
			{
				using (StreamReader streamReader = new StreamReader(manifestResourceStream))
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

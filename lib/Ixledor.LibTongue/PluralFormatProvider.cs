using System;

namespace Ixledor.LibTongue
{
	/// <summary>
	/// Formats a count with the word that fits it: "{0:client;clients}" gives "1 client" or
	/// "3 clients". Other arguments and formats are formatted as string.Format would.
	/// </summary>
	public class PluralFormatProvider : IFormatProvider, ICustomFormatter
	{
		public object GetFormat(Type formatType)
		{
			return formatType == typeof(ICustomFormatter) ? this : null;
		}

		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			if (format != null && format.Contains(";") && arg is IConvertible && !(arg is string))
			{
				string[] forms = format.Split(';');
				long count = Convert.ToInt64(arg);
				return count + " " + (count == 1 ? forms[0] : forms[1]);
			}
			IFormattable formattable = arg as IFormattable;
			return formattable != null ? formattable.ToString(format, null) : (arg == null ? string.Empty : arg.ToString());
		}
	}
}

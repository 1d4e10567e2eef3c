using System;
using System.Runtime.CompilerServices;

/// <summary>
///  An immutable pair of <see cref="Source"/> and <see cref="SourceOptions"/>.
/// </summary>
internal sealed class WrappedSource : Source
{
	/// <summary>
	///  The wrapped source.
	/// </summary>
	private readonly Source inner;

	/// <summary>
	///  The options of the source.
	/// </summary>
	private readonly SourceOptions options;

	/// <summary>
	/// Initialize a new instance of the <see cref="WrappedSource"/>
	/// class.
	/// </summary>
	/// <param name="inner">
	///  The wrapped source.
	/// </param>
	/// <param name="options">
	///  The options of the source.
	/// </param>
	public WrappedSource(Source inner, SourceOptions options)
	{
		// Both checks run before any field is set, so a null argument throws before any field is
		// assigned, and GetInner and GetOptions never return null.
		if (inner == null)
		{
			throw new ArgumentNullException(StringTable.ayh(-1340658263));
		}

		if (options == null)
		{
			throw new ArgumentNullException(StringTable.ayh(-1340658254));
		}

		// These readonly fields are set only here, so the pairing never changes afterward.
		this.inner = inner;
		this.options = options;
	}

	/// <summary>
	///  Gets the wrapped source.
	/// </summary>
	/// <returns>
	///  The wrapped source.
	/// </returns>
	public Source GetInner()
	{
		// Returns the same reference the constructor received.
		return this.inner;
	}

	/// <summary>
	///  Gets the options of the source.
	/// </summary>
	/// <returns>
	///  The options of the source.
	/// </returns>
	public SourceOptions GetOptions()
	{
		return this.options;
	}
}

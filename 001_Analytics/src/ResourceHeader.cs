/*
 * Plain record of a ResourceDirectory parent, an int index and five unsigned 32-bit values. Each
 * field has an overloaded getter and setter pair with no validation or link to the other fields,
 * so callers must fill and read them consistently.
 */
using System;

internal sealed class ResourceHeader
{
	private ResourceDirectory parent;

	private int index;

	private uint offset;

	private uint size;

	private uint flags;

	private uint address;

	private uint checksum;

	public ResourceHeader()
		: base()
	{
	}

	public ResourceDirectory Parent()
	{
		return parent;
	}

	public void Parent(ResourceDirectory value)
	{
		parent = value;
	}

	public int Index()
	{
		return index;
	}

	public void Index(int value)
	{
		index = value;
	}

	public uint Offset()
	{
		return offset;
	}

	public void Offset(uint value)
	{
		offset = value;
	}

	public uint Size()
	{
		return size;
	}

	public void Size(uint value)
	{
		size = value;
	}

	public uint Flags()
	{
		return flags;
	}

	public void Flags(uint value)
	{
		flags = value;
	}

	public uint Address()
	{
		return address;
	}

	public void Address(uint value)
	{
		address = value;
	}

	public uint Checksum()
	{
		return checksum;
	}

	public void Checksum(uint value)
	{
		checksum = value;
	}
}

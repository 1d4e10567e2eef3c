/*
 * Encodes a descriptor and optional data as a list of blocks: the descriptor's X and Y parts, each
 * resolved through LazyBlock, then the data as an octet string when present. The constructor
 * accepts only DescriptorBuilder or BinaryField descriptors and picks a root id for each.
 */
using System;

internal sealed class NameSequenceBuilder : Block
{
	private readonly Descriptor descriptor;

	private readonly ProductId rootId;

	private readonly byte[] data;

	public NameSequenceBuilder(Descriptor descriptor, byte[] data)
	{
		if (descriptor == null)
		{
			throw new ArgumentNullException(StringTable.yv(2140622754));
		}
		this.descriptor = descriptor;
		this.data = ByteArrayUtil.CloneBytes(data);
		if (descriptor is DescriptorBuilder)
		{
			rootId = ErrorMessages.MessageRootA;
		}
		else
		{
			if (!(descriptor is BinaryField))
			{
				throw new ArgumentException(StringTable.yv(2140622423));
			}
			rootId = ErrorMessages.MessageRootB;
		}
	}

	public override CommandBase Encode()
	{
		BlockSource source = new BlockSource(new Block[0]);
		// The constructor sets rootId only to one of these two roots or throws, so X and Y are
		// emitted for every instance.
		if (rootId.Equals(ErrorMessages.MessageRootA) || rootId.Equals(ErrorMessages.MessageRootB))
		{
			source.AddRange(new Block[1] { new LazyBlock(descriptor.GetX()).Resolve() });
			source.AddRange(new Block[1] { new LazyBlock(descriptor.GetY()).Resolve() });
		}
		if (data != null)
		{
			source.AddRange(new Block[1] { new OctetStringNode(data) });
		}
		return new BlockList(source);
	}
}

/// <summary>
/// Describes a field as a two-part node, an identifier plus its parameters, which GetItem returns
/// together as a TagList. The prime constructor pairs rb with one constant holding the prime. The
/// four-number constructor pairs rc with a list starting with m. That list then holds re and k1
/// when k2 is 0, with k3 ignored, or else rf and a nested list of k1, k2 and k3; e.g. (163, 3, 6,
/// 7) gives [163, rf, [3, 6, 7]].
/// </summary>
internal sealed class CompositeNode : SerializableKey
{
	private readonly ObjectIdentifier fieldType;

	private readonly ComparableNode parameters;

	public CompositeNode(BigNumber prime)
	{
		this.fieldType = AlgorithmIds.rb;
        this.parameters = new ConstantDescriptor(prime);
	}

	public CompositeNode(int m, int k1, int k2, int k3)
	{
		fieldType = AlgorithmIds.rc;
        ServiceCollection last = new ServiceCollection(new SerializableKey[]
        {
            new ConstantDescriptor(m)
        });
        if (k2 == 0)
        {
            last.AddRange(new SerializableKey[]
            {
                AlgorithmIds.re,
                new ConstantDescriptor(k1)
            });
        }
        else
        {
            last.AddRange(new SerializableKey[]
            {
                AlgorithmIds.rf,
                new TagList(new SerializableKey[]
                {
                    new ConstantDescriptor(k1),
                    new ConstantDescriptor(k2),
                    new ConstantDescriptor(k3)
                })
            });
        }
        parameters = new TagList(last);
	}

	public override ComparableNode GetItem()
	{
		TagList result = new TagList(new SerializableKey[] { fieldType, parameters });
		return result;
	}
}

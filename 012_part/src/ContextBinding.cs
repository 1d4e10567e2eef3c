/// <summary>
/// Keeps its Validator and seeds the base pair with a value taken from it.
/// </summary>
internal sealed class ContextBinding : KeyCountPair
{
	private readonly Validator validator;

	public ContextBinding(Validator validator, RandomSource random)
		: base(random, validator.brt().sf())
	{
		this.validator = validator;
	}

	public Validator Context()
	{
		return validator;
	}
}

/// <summary>
/// Boolean member of the StateBase value family; it declares no accessors of its own.
/// </summary>
internal sealed class BooleanValue : StateBase
{
	private bool value;
}

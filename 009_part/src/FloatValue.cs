/// <summary>
/// Holds one float field; nothing else is declared here.
/// </summary>
internal sealed class FloatValue : TypedValue
{
	private float value;
}

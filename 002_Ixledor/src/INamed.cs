/// <summary>
/// Any object that reports a name string through GetName.
/// </summary>
internal interface INamed
{
	string GetName();
}

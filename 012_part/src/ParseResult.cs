/// <summary>What ServiceHelpers.ParseToggle makes of a word.</summary>
internal enum ParseResult
{
	Empty,
	Valid,
	Invalid,
}

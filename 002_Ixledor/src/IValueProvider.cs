/// <summary>
/// Value source that reports HasValue, returns GetValue and can be Reset.
/// </summary>
internal interface IValueProvider
{
	bool HasValue();

	object GetValue();

	void Reset();
}

/// <summary>
/// Delegate for events that pass an object and a RangeEventArgs.
/// </summary>
public delegate void DataEventHandler(object p0, RangeEventArgs p1);

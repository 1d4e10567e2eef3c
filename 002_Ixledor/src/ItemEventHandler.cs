/// <summary>
/// Delegate for events that pass an object and a FileChangedEventArgs.
/// </summary>
internal delegate void ItemEventHandler(object p0, FileChangedEventArgs p1);

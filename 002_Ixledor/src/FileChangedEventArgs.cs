/*
 * Event data for a changed file: its name, size, path and description. All four are set by the
 * constructor and can be replaced afterwards through public setters.
 */
using System;

internal sealed class FileChangedEventArgs : EventArgs
{
    private string name;
    private long size;
    private string path;
    private string description;

    public FileChangedEventArgs(string name, long size, string path, string description)
    {
        this.name = name;
        this.size = size;
        this.path = path;
        this.description = description;
    }

    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    public long Size
    {
        get { return size; }
        set { size = value; }
    }

    public string Path
    {
        get { return path; }
        set { path = value; }
    }

    public string Description
    {
        get { return description; }
        set { description = value; }
    }
}

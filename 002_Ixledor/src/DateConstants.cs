internal sealed class DateConstants
{
    public static readonly System.DateTime Epoch = new System.DateTime(2000, 1, 1);
    public DateConstants()
    {
    }
}

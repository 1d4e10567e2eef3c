/// <summary>
/// Offers the partner's VPN, whose installer comes from the product's server: the offer goes out
/// as a notice (the server is not in the sources), so no install runs and completed is not called.
/// </summary>
internal sealed class SpeedifyInstallForm
{
    public delegate void CompletedHandler();

    public static void ShowInstaller(CompletedHandler completed)
    {
        MainForm.GetInstance().ShowPrompt("speedify", null);
    }
}

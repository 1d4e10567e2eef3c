namespace Ixledor.LibPhaser
{
    /// <summary>The user the program's usage reports are made for (the licence user, else this machine's id).</summary>
    internal sealed class Phaser
    {
        public static readonly Phaser Instance = new Phaser();

        public string User { get; private set; }

        public void SetUser(string user)
        {
            User = user;
        }
    }
}

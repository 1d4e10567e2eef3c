public sealed partial class InstallerForm
{
    private sealed partial class InstallContext
    {
        // Runs on the thread StartButton_Click starts. The worker writes to Console, which the
        // constructor pointed at outputBox; when it ends, the button is enabled again on the
        // form's own thread.
        public void Run()
        {
            DriverSwitcher.Installer.Run(Arguments);
            Owner.Invoke(new WorkerCallback(() => Owner.startButton.Enabled = true));
        }
    }
}

namespace Quabetro.INSITE.ApplicationFramework
{
    /// <summary>
    /// Handles the Startup event of UserApplicationContext.
    /// </summary>
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);
}

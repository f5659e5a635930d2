namespace Quabetro.INSITE.ApplicationFramework
{
    /// <summary>
    /// Handles the StartupArguments event of UserApplicationContext.
    /// </summary>
    public delegate void StartupArgumentsEventHandler(object sender, StartupArgumentsEventArgs e);
}

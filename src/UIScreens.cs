/// <summary>
/// The panels MainMenuUI switches between. The first is shown at start.
/// </summary>
public enum UIScreens
{
    START,
    LOADING
}

/// <summary>
/// Menu screen keys; OptionsMenu switches back to MainScreen when closed.
/// </summary>
public enum MenuBehaviour
{
	MainScreen,
	Options,
	LoadGame,
	HelpScreen,
	Loading
}

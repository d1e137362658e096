/// <summary>
/// Lazily created singleton holding the menu's chosen drive type.
/// </summary>
public class MenuModel
{
	private static MenuModel _instance;

	public static MenuModel Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MenuModel();
			}
			return _instance;
		}
	}

	public DriveType driveType;
}

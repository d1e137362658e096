/// <summary>
/// Stalk location variants; each names a scene "StalkLocation_" plus its name.
/// </summary>
public enum StalkLocationType
{
	CubanRestaurant,
	Club,
	Bank
}

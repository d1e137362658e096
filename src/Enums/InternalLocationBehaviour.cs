/// <summary>
/// Single key, Location, under which BuildLocation registers the location behaviour.
/// </summary>
public enum InternalLocationBehaviour
{
	Location
}

/// <summary>
/// Six crime scene kinds, Warehouse (0) to BaskteballArena (5).
/// </summary>
public enum CrimeSceneType
{
	Warehouse,
	InteriorWarehouse,
	InteriorRunDownApartment,
	InteriorLuxuryApartment,
	InteriorApartment,
	BaskteballArena
}

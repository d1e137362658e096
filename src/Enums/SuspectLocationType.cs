/// <summary>
/// Suspect location variants; each maps to a "suspectLocation_" resource prefab.
/// </summary>
public enum SuspectLocationType
{
	InteriorTruckKillerApartment,
	InteriorTravisApartment,
	InteriorChurchBasement,
	InteriorAbandonedBoxingGim,
	Aquarium
}

/*
 * A serializable clue whose SetClue derives name, action, accepted evidence and analysis text from
 * type, and resets the group and analyse-text kinds to Default; Analyze and Match only set their
 * flags.
 */
using System;

[Serializable]
public class Clue
{
	public ClueType type;
	public ClueGroupType groupType;
	public ActionType actionType;
	public ClueAnalyseTextType analyseTextType;
	public AcceptedEvidence acceptedEvidence;
	public string name;
	public string analyzeText;
	public bool analyzed;
	public bool isMatched;

	/// <summary>
	/// Only type is set; the other fields keep their defaults until SetClue runs.
	/// </summary>
	public Clue(ClueType type)
	{
		this.type = type;
	}

	public void SetClue()
	{
		groupType = ClueGroupType.Default;
		analyseTextType = ClueAnalyseTextType.Default;

		// A type with no case here keeps whatever name, action, evidence and text the clue already
		// had.
		switch (type)
		{
			case ClueType.DeadBody:
				name = "stab wound";
				actionType = ActionType.TakePicture;
				acceptedEvidence = AcceptedEvidence.Weapon_Knife;
				analyzeText = "Deep, clean cuts: the work of a blade.";
				break;
			case ClueType.BloodSplatter:
				name = "blood spatter";
				actionType = ActionType.DNA;
				acceptedEvidence = AcceptedEvidence.Weapon_Blunt;
				analyzeText = "Cast-off spatter from a heavy, blunt object.";
				break;
			case ClueType.Gunshot:
				name = "bullet hole";
				actionType = ActionType.Ballistics;
				acceptedEvidence = AcceptedEvidence.Weapon_Blunt;
				analyzeText = "A stray shot. The victim was finished with a blunt weapon.";
				break;
			case ClueType.Footprint:
				name = "footprint";
				actionType = ActionType.UseDuster;
				acceptedEvidence = AcceptedEvidence.Shoe;
				analyzeText = "A clear shoe print left by the killer.";
				break;
		}
	}

	public void Analyze()
	{
		analyzed = true;
	}

	public void Match()
	{
		isMatched = true;
	}
}

/// <summary>
/// Plain record of an NPC's gender and the chosen index for each body part; ToString joins them
/// with '|' separators.
/// </summary>
public class NPCBody {
	public NPCGender	gender;
	public int			head;
	public int			hair;
	public int			pants;
	public int			shirt;
	public int			shoes;
	
	public override string ToString ()
	{
		return gender.ToString() + "|" + head.ToString() + "|" + hair.ToString() + "|" + pants.ToString() + "|" + shirt.ToString() + "|" + shoes.ToString();
	}
}

/// <summary>
/// One gang of the online fighters list.
/// </summary>
public class fightersBo
{
	public int GangId;
	public string name;
	public int Level;
	public int selectedchracterId;
}

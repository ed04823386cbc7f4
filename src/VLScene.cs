/// <summary>
/// The app's scenes by the names they are loaded with.
/// </summary>
public class VLScene
{
	public static readonly VLScene Game = new VLScene("Game");
	public static readonly VLScene Home = new VLScene("Home");
	public static readonly VLScene StorySelect = new VLScene("StorySelect");
	public static readonly VLScene ExtraSelect = new VLScene("ExtraSelect");
	public static readonly VLScene QualityReview = new VLScene("QualityReview");
	public static readonly VLScene EndMovie = new VLScene("EndMovie");

	private string _Name;

	private VLScene(string name)
	{
		_Name = name;
	}

	public string Name
	{
		get { return _Name; }
	}
}

/// <summary>
/// Pairs a string id with its AchievementData, both set by the constructor.
/// </summary>
public class RaksaAchievement 
{
	public string id;
	public AchievementData Data;

	public RaksaAchievement(string id, AchievementData data) 
	{
		this.id = id;
		Data = data;
	}
}

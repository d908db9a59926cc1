/// <summary>
/// Abstract hook that a platform implements to set itself up and to award achievements by index
/// with a progress value.
/// </summary>
public abstract class BaseAchievementPlatform
{
	public abstract void Initialize();
	public abstract void AwardAchievement(int achievementIndex, float progress);
}

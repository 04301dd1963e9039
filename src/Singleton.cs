/// <summary>
/// One shared instance per type, made on first use and kept for the whole run, so the game state
/// it holds survives scene loads.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T msInstance;

	public static T Instance
	{
		get
		{
			if (msInstance == null)
			{
				msInstance = new T();
			}
			return msInstance;
		}
	}
}

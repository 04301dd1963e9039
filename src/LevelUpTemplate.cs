/*
 * Holds a fixed table of five levels keyed "1" to "5", each with a name, a heart count and a
 * max-level flag. Dic fills the static dictionary once, on first use. Tem and Lis call Dic first,
 * so a level can be fetched by its number without any setup.
 */
using System.Collections.Generic;
using System.Text;
public class LevelUpTemplate
{
	public string key;
	public bool IsMaxLevel;
	public string Name;
	public int HeartCount;

	public static List<LevelUpTemplate> Lis (params object[] keys)
	{
		Dic ();
		string keyPattern = string.Empty;
		foreach(object key in keys)
		{
			keyPattern += key.ToString () + ":";
		}
		List<LevelUpTemplate> templates = new List<LevelUpTemplate> ();
		foreach(KeyValuePair<string, LevelUpTemplate> pair in msData)
		{
			if ((pair.Key.ToString () + ":").StartsWith (keyPattern))
				templates.Add (pair.Value);
		}
		return templates;
	}

	public static Dictionary<string, LevelUpTemplate> Dic ()
	{
		// Heart counts double from level to level: 15, 30, 60, 120. Only key "5" has IsMaxLevel
		// set, and Tem(6) finds no entry and returns null.
		if (msIsInit == false) {
			msIsInit = true;
			LevelUpTemplate template;
			template = new LevelUpTemplate();
			template.key = "1";
			template.IsMaxLevel = false;
			template.Name = "Apprentice";
			template.HeartCount = 15;
			msData.Add(template.key, template);
			template = new LevelUpTemplate();
			template.key = "2";
			template.IsMaxLevel = false;
			template.Name = "Green Hand";
			template.HeartCount = 30;
			msData.Add(template.key, template);
			template = new LevelUpTemplate();
			template.key = "3";
			template.IsMaxLevel = false;
			template.Name = "Practised Hand";
			template.HeartCount = 60;
			msData.Add(template.key, template);
			template = new LevelUpTemplate();
			template.key = "4";
			template.IsMaxLevel = false;
			template.Name = "Ace Chef";
			template.HeartCount = 120;
			msData.Add(template.key, template);
			template = new LevelUpTemplate();
			template.key = "5";
			template.IsMaxLevel = true;
			template.Name = "Master Chef";
			template.HeartCount = 999999;
			msData.Add(template.key, template);
		}
		return msData;
	}

	/// <summary>
	/// Tem(3) turns the int into "3" and returns the entry named "Practised Hand" with HeartCount
	/// 60. Several arguments build a colon-joined key, which no entry here has, so the result is
	/// null.
	/// </summary>
	public static LevelUpTemplate Tem (params object[] keys)
	{
		Dic ();
		StringBuilder key = new StringBuilder (keys [0].ToString ());
		if (keys.Length > 1) {
			for(int i=1;i<keys.Length;i++){
				key.Append(":").Append(keys[i].ToString());
			}
		}
		LevelUpTemplate template;
		if (msData.TryGetValue(key.ToString(),out template)) {
			return template;
		}
		return null;
	}

	protected static Dictionary<string, LevelUpTemplate> msData = new Dictionary<string,LevelUpTemplate> ();
	protected static bool msIsInit = false;
}

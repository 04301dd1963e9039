/*
 * Holds a fixed table of collision sound entries, each mapping a colon-joined pair of key parts to
 * a sound ID. Dic fills the static dictionary the first time it is called. Lis and Tem both call
 * Dic before reading, so any of the three can be called first. Tem looks up one exact key built
 * from its arguments, while Lis returns every entry whose key starts with the given leading parts.
 */
using System.Collections.Generic;
using System.Text;
public class CollisionSoundTemplate
{
	public string key;
	public string SoundID;

	/// <summary>
	/// Lis matches on whole colon-separated parts because both the pattern and each key get a
	/// trailing colon. For example, Lis("C_nor") builds "C_nor:", which matches "C_nor:C_board:"
	/// but not a key whose first part only begins with "C_nor". With no arguments the pattern is
	/// empty, so every entry is returned.
	/// </summary>
	public static List<CollisionSoundTemplate> Lis (params object[] keys)
	{
		Dic ();
		string keyPattern = string.Empty;
		foreach(object key in keys)
		{
			keyPattern += key.ToString () + ":";
		}
		List<CollisionSoundTemplate> templates = new List<CollisionSoundTemplate> ();
		foreach(KeyValuePair<string, CollisionSoundTemplate> pair in msData)
		{
			if ((pair.Key.ToString () + ":").StartsWith (keyPattern))
				templates.Add (pair.Value);
		}
		return templates;
	}

	public static Dictionary<string, CollisionSoundTemplate> Dic ()
	{
		// The flag is set before filling, so later calls return the same dictionary untouched. A
		// repeated key in this block would make Add throw.
		if (msIsInit == false) {
			msIsInit = true;
			CollisionSoundTemplate template;
			template = new CollisionSoundTemplate();
			template.key = "C_nor:C_board";
			template.SoundID = "Common:009_2";
			msData.Add(template.key, template);
			template = new CollisionSoundTemplate();
			template.key = "C_hard:C_board";
			template.SoundID = "Common:009_4";
			msData.Add(template.key, template);
			template = new CollisionSoundTemplate();
			template.key = "C_soft:C_board";
			template.SoundID = "Common:009_6";
			msData.Add(template.key, template);
			template = new CollisionSoundTemplate();
			template.key = "C_nor:C_table";
			template.SoundID = "Common:009_1";
			msData.Add(template.key, template);
			template = new CollisionSoundTemplate();
			template.key = "C_hard:C_table";
			template.SoundID = "Common:005";
			msData.Add(template.key, template);
			template = new CollisionSoundTemplate();
			template.key = "C_soft:C_table";
			template.SoundID = "Common:007";
			msData.Add(template.key, template);
			template = new CollisionSoundTemplate();
			template.key = "C_nor:C_glass";
			template.SoundID = "Common:004";
			msData.Add(template.key, template);
			template = new CollisionSoundTemplate();
			template.key = "C_hard:C_glass";
			template.SoundID = "Common:009_3";
			msData.Add(template.key, template);
			template = new CollisionSoundTemplate();
			template.key = "C_soft:C_glass";
			template.SoundID = "Common:009_5";
			msData.Add(template.key, template);
		}
		return msData;
	}

	/// <summary>
	/// Tem joins its arguments with colons, so Tem("C_hard", "C_table") looks up "C_hard:C_table"
	/// and gets SoundID "Common:005". An unknown key returns null, and calling with no arguments
	/// throws on keys[0].
	/// </summary>
	public static CollisionSoundTemplate Tem (params object[] keys)
	{
		Dic ();
		StringBuilder key = new StringBuilder (keys [0].ToString ());
		if (keys.Length > 1) {
			for(int i=1;i<keys.Length;i++){
				key.Append(":").Append(keys[i].ToString());
			}
		}
		CollisionSoundTemplate template;
		if (msData.TryGetValue(key.ToString(),out template)) {
			return template;
		}
		return null;
	}

	protected static Dictionary<string, CollisionSoundTemplate> msData = new Dictionary<string,CollisionSoundTemplate> ();
	protected static bool msIsInit = false;
}

/*
 * Holds a fixed table of food entries keyed by numeric strings, each with a comma-separated list
 * of operation IDs stored as one string. Dic fills the static dictionary once, on first use. Tem
 * and Lis call Dic before reading, so lookups work in any order.
 */
using System.Collections.Generic;
using System.Text;
public class FoodsTemplate
{
	public string key;
	public string OperationList;

	/// <summary>
	/// Keys here have a single part, so Lis("100") builds "100:" and matches nothing, while
	/// Lis("1001") matches only "1001:". With no arguments Lis returns all seven entries.
	/// </summary>
	public static List<FoodsTemplate> Lis (params object[] keys)
	{
		Dic ();
		string keyPattern = string.Empty;
		foreach(object key in keys)
		{
			keyPattern += key.ToString () + ":";
		}
		List<FoodsTemplate> templates = new List<FoodsTemplate> ();
		foreach(KeyValuePair<string, FoodsTemplate> pair in msData)
		{
			if ((pair.Key.ToString () + ":").StartsWith (keyPattern))
				templates.Add (pair.Value);
		}
		return templates;
	}

	public static Dictionary<string, FoodsTemplate> Dic ()
	{
		if (msIsInit == false) {
			msIsInit = true;
			FoodsTemplate template;
			template = new FoodsTemplate();
			template.key = "1001";
			// OperationList is kept unsplit, so readers must split it on commas. The same ID can
			// appear in several foods, such as P001 in both 1001 and 1004.
			template.OperationList = "P001,P002,P003,P004";
			msData.Add(template.key, template);
			template = new FoodsTemplate();
			template.key = "1002";
			template.OperationList = "P005,P006,P007";
			msData.Add(template.key, template);
			template = new FoodsTemplate();
			template.key = "1003";
			template.OperationList = "P008,P009,P010,P011";
			msData.Add(template.key, template);
			template = new FoodsTemplate();
			template.key = "1004";
			template.OperationList = "P001,P012,P021,P004";
			msData.Add(template.key, template);
			template = new FoodsTemplate();
			template.key = "1005";
			template.OperationList = "P005,P014,P015,P021,P016";
			msData.Add(template.key, template);
			template = new FoodsTemplate();
			template.key = "1006";
			template.OperationList = "P005,P017,P019,P018,P011";
			msData.Add(template.key, template);
			template = new FoodsTemplate();
			template.key = "1007";
			template.OperationList = "P005,P014,P009,P023,P022,P020";
			msData.Add(template.key, template);
		}
		return msData;
	}

	/// <summary>
	/// Arguments pass through ToString, so Tem(1002) and Tem("1002") both find the entry with
	/// "P005,P006,P007". A missing key returns null.
	/// </summary>
	public static FoodsTemplate Tem (params object[] keys)
	{
		Dic ();
		StringBuilder key = new StringBuilder (keys [0].ToString ());
		if (keys.Length > 1) {
			for(int i=1;i<keys.Length;i++){
				key.Append(":").Append(keys[i].ToString());
			}
		}
		FoodsTemplate template;
		if (msData.TryGetValue(key.ToString(),out template)) {
			return template;
		}
		return null;
	}

	protected static Dictionary<string, FoodsTemplate> msData = new Dictionary<string,FoodsTemplate> ();
	protected static bool msIsInit = false;
}

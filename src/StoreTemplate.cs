using System.Collections.Generic;
using System.Text;
/// <summary>
/// Store products keyed "GetAll", "AllDessert", "AllIngredients" and "NoAds", each with its
/// in-app purchase id under the package name.
/// </summary>
public class StoreTemplate
{
	public string key;
	public string IapId;

	public static Dictionary<string, StoreTemplate> Dic ()
	{
		// Filled once lazily; keys must stay unique or Add throws.
		if (msIsInit == false) {
			msIsInit = true;
			foreach (string product in new string[] { "GetAll", "AllDessert", "AllIngredients", "NoAds" }) {
				StoreTemplate template = new StoreTemplate();
				template.key = product;
				template.IapId = Common.PACKAGE_NAME + "." + product.ToLower();
				msData.Add(template.key, template);
			}
		}
		return msData;
	}

	/// <summary>
	/// Lookup by exact key, such as Tem("NoAds"); a missing product returns null.
	/// </summary>
	public static StoreTemplate Tem (params object[] keys)
	{
		Dic ();
		StringBuilder key = new StringBuilder (keys [0].ToString ());
		if (keys.Length > 1) {
			for(int i=1;i<keys.Length;i++){
				key.Append(":").Append(keys[i].ToString());
			}
		}
		StoreTemplate template;
		if (msData.TryGetValue(key.ToString(),out template)) {
			return template;
		}
		return null;
	}

	protected static Dictionary<string, StoreTemplate> msData = new Dictionary<string,StoreTemplate> ();
	protected static bool msIsInit = false;
}

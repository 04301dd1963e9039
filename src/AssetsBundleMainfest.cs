/*
 * Keeps a map from resource path to a version number and two CRC strings, and turns it into a
 * LitJson array and back. ToJson writes one object per entry with the keys Path, Version,
 * UncompressCRC and CompressCRC. Serialize reads those same four keys back, so a key renamed in
 * one method must be renamed in the other.
 */
using System.Collections.Generic;

/// <summary>
/// 资源包描述文件对象
/// </summary>
public class AssetsBundleMainfest {
	/// <summary>
	/// 资源版本描述映射
	/// </summary>
	public Dictionary<string, ResVersion> ResMainfest = new Dictionary<string, ResVersion>();

	/// <summary>
	/// 序列化为JSON对象
	/// </summary>
	public string ToJson() {
		// An empty manifest returns an empty string, not "[]"; Serialize reads that back as empty.
		if(ResMainfest.Count > 0) {
			LitJson.JsonData data = new LitJson.JsonData();
			foreach(KeyValuePair<string, ResVersion> kv in ResMainfest) {
				LitJson.JsonData entry = new LitJson.JsonData();
				entry["Path"] = kv.Key;
				entry["Version"] = kv.Value.Version;
				entry["UncompressCRC"] = kv.Value.UncompressCRC;
				entry["CompressCRC"] = kv.Value.CompressCRC;
				
				data.Add(entry);
			}
			
			return data.ToJson();
		} else {
			return string.Empty;
		}
	}
	
	/// <summary>
	/// 序列化为该对象
	/// </summary>
	public void Serialize(string json) {
		// The map is cleared before the empty check, so null or empty input leaves an empty map
		// rather than the old entries.
		ResMainfest.Clear();
		if(string.IsNullOrEmpty(json)) {
			return;
		}
		
		LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
		
		for(int i = 0; i < data.Count; i ++) {
			ResVersion res = new ResVersion();
			
			res.Version = int.Parse(data[i]["Version"].ToString());
			res.UncompressCRC = data[i]["UncompressCRC"].ToString();
			res.CompressCRC = data[i]["CompressCRC"].ToString();
			
			// Dictionary.Add throws on a repeated Path and int.Parse throws on a non-integer
			// Version; either leaves the map holding only the entries read before the failing one.
			ResMainfest.Add(data[i]["Path"].ToString(), res);
		}		
	}
	
	
	/// <summary>
	/// 资源版本
	/// </summary>
	public class ResVersion {
		/// <summary>
		/// A ResVersion made with the parameterless constructor starts at version 1 with empty CRC
		/// strings.
		/// </summary>
		public int Version = 1;
		public string UncompressCRC = string.Empty;
		public string CompressCRC = string.Empty;
		
		public ResVersion() {
			
		}
		
		public ResVersion(string uncompressCRC, string compressCRC, int version) {
			Version = version;
			UncompressCRC = uncompressCRC;
			CompressCRC = compressCRC;
		}
	}
}

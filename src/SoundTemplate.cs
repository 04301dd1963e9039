/*
 * Builds and serves a fixed, process-wide table of sound settings, each one stored under a
 * colon-separated key such as "P001:001" or "Voice:role1_001". The static Dic fills the table the
 * first time it is called and returns the same dictionary on every later call. Tem and Lis both
 * call Dic before reading, so callers never have to set anything up first. Tem joins its arguments
 * with ":" and looks up one exact key, returning null when there is no match. Lis treats its
 * arguments as leading key segments and collects every entry under them. All callers receive the
 * same SoundTemplate objects held in the shared dictionary.
 */
using System.Collections.Generic;
using System.Text;
/// <summary>
/// One record of sound settings. Instances are only created inside Dic, and every lookup hands out
/// those same objects, so any change to a returned instance is seen by every later caller.
/// </summary>
public class SoundTemplate{
	/// <summary>
	/// Holds the same string that Dic uses as this entry's dictionary key. Setting it after the
	/// table is built does not re-key the dictionary, so Tem and Lis keep finding the entry under
	/// its original key.
	/// </summary>
	public string key;
    /// <summary>
    /// Holds either one entry or several separated by ":", such as
    /// "Common_007_1:Common_007_2:Common_007_3". Nothing in this class splits the value, and Lis
    /// and Tem match on the key only, so colons here never affect lookups.
    /// </summary>
    public string Name;
    /// <summary>
    /// Every entry built in Dic sets this to 0f. The class only stores the value and never reads
    /// it.
    /// </summary>
    public float Delay;
    /// <summary>
    /// Set separately for each entry, so two keys with the same Name can differ here. For example,
    /// P009:007 and P010:003 share a Name but have different values.
    /// </summary>
    public bool IsLoop;
    /// <summary>
    /// Most entries use 1f, and a few use 0.7f or 0.2f. The class stores the number as given, with
    /// no clamping or scaling.
    /// </summary>
    public float Volume;

    /// <summary>
    /// The single table shared by Dic, Tem and Lis. It is static, so it lives for the whole
    /// process, and protected, so derived classes can reach it directly. Reading it without calling
    /// Dic first can find it empty.
    /// </summary>
    protected static Dictionary<string, SoundTemplate> msData = new Dictionary<string, SoundTemplate>();

    /// <summary>
    /// Records that Dic has already started filling msData, so the long list of Add calls runs at
    /// most once.
    /// </summary>
    protected static bool msIsInit = false;
    
    /// <summary>
    /// Returns every template whose key begins with the given segments. Each argument is turned
    /// into text with ToString and followed by ":" to form a prefix. For example, Lis("P001")
    /// builds "P001:" and matches every P001 entry, and Lis("Common","008") builds "Common:008:". A
    /// single argument that already contains a colon, such as Lis("Common:008"), gives the same
    /// prefix. With no arguments the prefix is empty, so every entry in the table is returned.
    /// </summary>
    public static List<SoundTemplate> Lis(params object[] keys)
    {
        // Needed before the scan, because the loop below reads msData directly and would find
        // nothing on a first call without it.
        Dic();
        // Starts empty so that a call with no arguments leaves an empty prefix, which every key
        // starts with.
        string k = string.Empty;
        foreach (object key in keys)
        {
            // Every segment, the last one included, gets a trailing colon, so ("P001","001")
            // becomes "P001:001:". A null element makes ToString throw a NullReferenceException
            // before any matching happens.
            k = k + key.ToString() + ":";
        }
        // A new list is made on each call, so callers can add to it or remove from it without
        // touching the table. The templates inside are still the shared instances.
        List<SoundTemplate> list = new List<SoundTemplate>();
        // Scans every entry on every call, so the cost grows with the size of the table rather
        // than with the number of matches. Results come in the dictionary's enumeration order,
        // which is not sorted by key and is not promised by the dictionary's contract.
        foreach(var pair in msData)
        {
            // A colon is added to the stored key before the test so a prefix can only end on a
            // segment boundary. Lis("Common","009") makes "Common:009:", which matches
            // "Common:009:" but not "Common:009_1:", because "_" follows "009" there. Likewise
            // Lis("P01") makes "P01:", which matches no "P010:" key. The single-string StartsWith
            // used here compares using the current culture.
            if ((pair.Key.ToString() + ":").StartsWith(k))
            {
                // Adds the stored instance itself, not a copy, so editing a returned template
                // changes what Tem and later Lis calls return.
                list.Add(pair.Value);
            }
        }
        // Returns an empty list, never null, when no key carries the prefix, for example
        // Lis("P013").
        return list;
    }

    /// <summary>
    /// Lazily builds the whole table on the first call and returns the live shared dictionary on
    /// every call. Tem and Lis both go through it, so the table is in place before any read.
    /// Callers receive the dictionary object itself, so anything they add or remove changes the
    /// data for every later lookup.
    /// </summary>
    public static Dictionary<string, SoundTemplate> Dic()
    {
        // Only the first call gets past this test. Every later call skips straight to the return.
        if (!msIsInit)
        {
            
            // The flag is raised before any entry is added. If one of the Add calls below throws,
            // every later call skips the block and keeps the entries added so far, without
            // retrying the rest.
            msIsInit = true;
     
            // One variable is reused, but each block assigns a new instance before filling it, so
            // no two keys ever share an object.
            SoundTemplate t = null;
            t = new SoundTemplate();
            // Keys follow "Group:item". Common entries use both words ("button") and numbers
            // ("001") as the item part, and Tem and Lis handle both the same way.
            t.key = "Common:button";
            t.Name = "button";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            // Dictionary.Add throws an ArgumentException if the key is already present. Every key
            // in this method must therefore be unique, or the first call to Dic, and so to Tem or
            // Lis, fails at that line.
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Tem("Common","camera") joins to "Common:camera" and returns this instance.
            t.key = "Common:camera";
            t.Name = "camera";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:popup";
            t.Name = "popup";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            // Added as its own object, so changing this entry's Volume leaves every other entry
            // untouched.
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:close";
            t.Name = "close";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The item part is the text "001". Tem("Common", 1) joins to "Common:1" and returns
            // null, so numeric segments must be passed as zero-padded strings.
            t.key = "Common:001";
            t.Name = "Common_001";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Shares its Name with Common:009_3 and Common:009_5. All three also set Volume to
            // 0.2f, but each is a separate object with its own fields.
            t.key = "Common:004";
            t.Name = "Common_004";
            t.Delay = 0f;
            t.IsLoop = false;
            // One of the few reduced volumes. The number is stored as given and is not normalised
            // against the other entries.
            t.Volume = 0.2f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:005";
            t.Name = "Common_glass";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:007";
            // The Name lists three entries separated by colons. The same string is also used by
            // Common:009_1, Common:009_6, P018:003 and P019:005.
            t.Name = "Common_007_1:Common_007_2:Common_007_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:008";
            // Same Name as Common:button, but reached through a different key and held in a
            // different object.
            t.Name = "button";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The suffix "_1" keeps this key apart from "Common:009" further down.
            // Lis("Common","009") returns only that one, while Lis("Common") returns both.
            t.key = "Common:009_1";
            t.Name = "Common_007_1:Common_007_2:Common_007_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:009_2";
            t.Name = "Common_009_1";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:009_3";
            t.Name = "Common_004";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 0.2f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Key and Name share the "009_4" part, but nothing in the code links the two. Lookups
            // use only the key.
            t.key = "Common:009_4";
            t.Name = "Common_009_4";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:009_5";
            t.Name = "Common_004";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 0.2f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:009_6";
            t.Name = "Common_007_1:Common_007_2:Common_007_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Lis("Common","008") does not return this entry, because its second segment is
            // "008_1", not "008". Only "Common:008" matches that call.
            t.key = "Common:008_1";
            t.Name = "Common_008_1";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:008_2";
            t.Name = "Common_008_2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Sets IsLoop to true, unlike the other "Common:008_" entries, which shows the flag is
            // chosen entry by entry.
            t.key = "Common:008_3";
            t.Name = "Common_008_3";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:008_4";
            t.Name = "Common_008_4";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:008_5";
            // The Name does not follow the "Common_…" pattern of its neighbours. Lookups depend
            // only on the key, so this makes no difference to Tem or Lis.
            t.Name = "lighton_2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:008_6";
            t.Name = "Common_008_6";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:008_7";
            t.Name = "Common_008_7";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:008_8";
            t.Name = "Common_008_8";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Added after the "Common:009_" entries. The position has no effect on Tem, which
            // looks up the exact key, but may change where this entry appears in a Lis result.
            t.key = "Common:009";
            t.Name = "Voice_001_34";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The key and the Name share no pattern. This entry is found through "Common:010"
            // only.
            t.key = "Common:010";
            t.Name = "Voice_001_40";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:011";
            t.Name = "Voice_001_41";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:012";
            t.Name = "Voice_001_39";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:013";
            t.Name = "Common_013";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:014";
            t.Name = "Common_014";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:015";
            t.Name = "Common_015";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:016";
            t.Name = "Common_016";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:017";
            // Three colon-separated entries, where the first has no numeric suffix and the next
            // two end in "_2" and "_3". Whoever reads Name has to handle both shapes.
            t.Name = "Common_017:Common_017_2:Common_017_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:018";
            t.Name = "Common_018";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Common:019";
            // The key number "019" and the number "002" inside the Name differ. Only the key
            // matters for lookups.
            t.Name = "Common_002";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // First entry of the Home group. Lis("Home") returns the three Home entries and
            // nothing else.
            t.key = "Home:001";
            t.Name = "button";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Keys ending in "_01" sit beside the plain "001" key of their group.
            // Lis("Home","001") matches only "Home:001", so getting this one needs
            // Tem("Home","001_01") or Lis("Home","001_01").
            t.key = "Home:001_01";
            t.Name = "BGM_homepage";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Home:002";
            t.Name = "Voice_001_35";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Start of the Choose group. Like every group, it is simply a key prefix, with no
            // separate container behind it.
            t.key = "Choose:001";
            t.Name = "Voice_002";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Choose:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            // A looping entry. Choose:001_01 and each P group's "001_01" entry set IsLoop to true.
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Choose:003";
            // Reuses the Name of Common:018 under a Choose key. Lis("Choose") therefore returns it
            // even though the Name starts with "Common".
            t.Name = "Common_018";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Choose:004";
            t.Name = "Choose_004";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Choose:005";
            t.Name = "Choose_005";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The Main group starts at "001_01". There is no "Main:001" key, so Tem("Main","001")
            // returns null.
            t.key = "Main:001_01";
            t.Name = "BGM_main";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:002";
            // Three Name entries in one string. The colons belong to Name, not to the key, so
            // Lis("Main","002") still matches this key exactly.
            t.Name = "Voice_001_1:Voice_001_2:Voice_001_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:003";
            t.Name = "Voice_001_4:Voice_001_5:Voice_001_6";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:004";
            // The same Name appears again under P022:002. The two are separate objects, so
            // settings changed on one do not reach the other.
            t.Name = "Main_004_refrigerator_open";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:005";
            t.Name = "Main_005";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:008";
            t.Name = "Main_008_return";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:010";
            t.Name = "Main_010";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:011";
            t.Name = "Main_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:012";
            t.Name = "button";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:013";
            // The Name begins in lower case, unlike its neighbours. Names are stored exactly as
            // written, and nothing here changes their case.
            t.Name = "main_013";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:014";
            t.Name = "Main_014";
            t.Delay = 0f;
            // Loops, and P022:007 repeats both this Name and the looping flag under its own key.
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:015";
            t.Name = "Main_015";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:016";
            // The Name has no group prefix. It is stored as is, and only the key "Main:016" finds
            // it.
            t.Name = "correct1";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:017";
            t.Name = "Main_017";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Main:018";
            // The last Main entry. Lis("Main") returns every Main key, from 001_01 to 018, and
            // none of the other groups.
            t.Name = "Voice_001_36:Voice_001_37:Voice_001_38";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Each P group starts with a "001" entry holding a "Voice_001_" name, followed by a
            // looping "001_01" entry. Lis("P001","001") returns only this one because of the
            // segment boundary.
            t.key = "P001:001";
            t.Name = "Voice_001_11";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Tem("P001","001_01") joins to "P001:001_01" and returns this looping entry.
            t.key = "P001:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Added before P001:002 although its number is higher. Tem is not affected, but Lis
            // returns results in enumeration order, not in key order, so callers should not expect
            // sorted output.
            t.key = "P001:013";
            t.Name = "P001_001_movein";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:002";
            // Paired with P001:013. The two keys point to different Names, and nothing links them
            // besides the shared group prefix.
            t.Name = "P001_001_moveout";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:003";
            t.Name = "P001_003_pour_01";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:004";
            t.Name = "P001_004_pour_02";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:005";
            t.Name = "P001_005_flour";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:006";
            // The same Name appears under P002:004, P002:005 and P012:004. Each is a separate
            // object, so tuning one leaves the others unchanged.
            t.Name = "Effect_correct3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:007";
            // One of the three-entry Names inside a P group. Lis("P001") returns this template
            // once, not once per name in the string.
            t.Name = "P001_007_break_egg1:P001_007_break_egg2:P001_007_break_egg3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:008";
            t.Name = "P001_008_eggfall";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:009";
            t.Name = "P001_009_m";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:010";
            t.Name = "P001_010_touch1";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:011";
            // Same Name as P001:010 under a different key. Tem("P001","011") and Tem("P001","010")
            // return two distinct objects.
            t.Name = "P001_010_touch1";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P001:012";
            t.Name = "P001_012";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The P002 group follows the same opening pattern: a "001" entry with a voice Name,
            // then a looping "001_01" entry.
            t.key = "P002:001";
            t.Name = "Voice_001_12";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P002:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P002:002";
            t.Name = "P002_002_pump";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P002:003";
            t.Name = "P002_003_squeeze";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P002:004";
            t.Name = "Effect_correct3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            // Identical settings to P002:004 but a separate object, so the two can be changed
            // independently.
            t = new SoundTemplate();
            t.key = "P002:005";
            t.Name = "Effect_correct3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:001";
            t.Name = "Voice_001_13";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:002";
            t.Name = "P003_002_fry";
            t.Delay = 0f;
            // A looping effect rather than a "001_01" entry. Any key can set IsLoop, not only the
            // group's "001_01".
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:003";
            t.Name = "P003_003_frying";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:004";
            t.Name = "P003_004_throw:P003_004_throw2:P003_004_throw3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:005";
            t.Name = "P003_005_fall";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:006";
            t.Name = "P003_006_drip";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:007";
            // A two-entry Name whose first part ends in "2", not "1". The count and the suffixes
            // vary between entries.
            t.Name = "P003_007_drag2:P003_007_drag3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P003:011";
            t.Name = "P003_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P004:001";
            t.Name = "Voice_001_14";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P004:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P004:002";
            t.Name = "P004_002_candyBottle";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P004:005";
            // Two colon-separated names, which P020:004 repeats word for word under its own key.
            t.Name = "P004_005_squishy1:P004_005_squishy2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P004:006";
            t.Name = "P004_006_sauce";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Added after P004:006 even though its key sorts earlier. Lis("P004","001") returns
            // only "P004:001", because "001_02" is a different second segment.
            t.key = "P004:001_02";
            t.Name = "Voice_001_7:Voice_001_8:Voice_001_9";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P005:001";
            t.Name = "Voice_001_15";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P005:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P005:002";
            // The longest Name string in the table, with five colon-separated entries, combined
            // with a Volume of 0.7f.
            t.Name = "P005_002_knife_whoosh_1:P005_002_knife_whoosh_2:P005_002_knife_whoosh_3:P005_002_knife_whoosh_4:P005_002_knife_whoosh_5";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 0.7f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P005:003";
            t.Name = "P005_003_cutBread";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P005:004";
            t.Name = "peel_melon1:peel_melon2:peel_melon3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P005:005";
            t.Name = "P005_005_board1:P005_005_board2:P005_005_board3";
            t.Delay = 0f;
            t.IsLoop = false;
            // The other entry at 0.7f. Volumes are stored per key, so this does not affect any
            // other key that shares part of its Name.
            t.Volume = 0.7f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P006:001";
            t.Name = "Voice_001_16";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P006:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P006:002";
            t.Name = "P006_002_lidOpen";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P006:003";
            // Reuses Name "Common_008_2" under a P006 key. Lis("P006") includes it, and
            // Lis("Common") does not.
            t.Name = "Common_008_2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P006:004";
            t.Name = "P006_004_juicerStart";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P006:007";
            t.Name = "P006_007_juice";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P006:008";
            t.Name = "Common_glass";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P006:009";
            t.Name = "P006_009_button";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P007:001";
            t.Name = "Voice_001_17";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P007:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P007:002";
            t.Name = "P007_002_fresh_juice";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P007:004";
            t.Name = "P007_004_candyToWater";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P007:015";
            // Reuses the Name of P004:002, as do P011:002 and P016:003. Each is found only through
            // its own key.
            t.Name = "P004_002_candyBottle";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P007:016";
            t.Name = "P007_016_squeeze";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P007:001_02";
            // The same three-entry voice Name is used by the "001_02" key of P004, P007, P011,
            // P016 and P020.
            t.Name = "Voice_001_7:Voice_001_8:Voice_001_9";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P008:001";
            t.Name = "Voice_001_18";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P008:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P008:002";
            // P008 has three keys. Lis("P008") returns just these three.
            t.Name = "P008_002_straw";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:001";
            t.Name = "Voice_001_19";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:002";
            t.Name = "P009_002";
            t.Delay = 0f;
            // Loops, as do P009:004 and P009:007 in this group. The flag is set per entry.
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:003";
            t.Name = "P009_003_sauce";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:004";
            t.Name = "P009_004_flame";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:005";
            // Reuses the Name of P001:003 with the same flags, but Tem("P009","005") and
            // Tem("P001","003") still return different objects.
            t.Name = "P001_003_pour_01";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:007";
            t.Name = "P009_007_boil";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:008";
            t.Name = "P009_008_stir:P009_008_stir2:P009_008_stir3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:011";
            t.Name = "P009_011_lighter";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P009:012";
            t.Name = "P009_012_turnoff";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P010:001";
            t.Name = "Voice_001_20";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P010:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P010:002";
            t.Name = "P010_002_1:P010_002_2:P010_002_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P010:003";
            // Same Name as P009:007, but with IsLoop set to false. Looping depends on the key
            // used, not on the Name.
            t.Name = "P009_007_boil";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P011:001";
            t.Name = "Voice_001_21";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P011:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P011:002";
            t.Name = "P004_002_candyBottle";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P011:005";
            t.Name = "P007_016_squeeze";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P011:001_02";
            t.Name = "Voice_001_7:Voice_001_8:Voice_001_9";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P012:001";
            t.Name = "Voice_001_22";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P012:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P012:002";
            t.Name = "P012_002";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P012:003";
            t.Name = "P002_003_squeeze";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P012:004";
            t.Name = "Effect_correct3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // P014 follows P012 with no P013 entries in between, so Lis("P013") and
            // Tem("P013","001") find nothing.
            t.key = "P014:001";
            t.Name = "Voice_001_23";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:002";
            // P014 repeats most of P006's Names under matching item numbers. They stay separate
            // objects under separate keys.
            t.Name = "P006_002_lidOpen";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:003";
            t.Name = "Common_008_2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:004";
            t.Name = "P006_004_juicerStart";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:007";
            t.Name = "P006_007_juice";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:008";
            t.Name = "Common_glass";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:009";
            t.Name = "P006_009_button";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:010";
            t.Name = "P001_004_pour_02";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P014:011";
            // Reuses the Name of P001:003. Lis("P014") returns it along with the other P014 keys.
            t.Name = "P001_003_pour_01";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P015:001";
            t.Name = "Voice_001_24";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P015:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P015:002";
            // A two-entry Name, where the entries differ only in their trailing digit.
            t.Name = "P015_002_roll1:P015_002_roll2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P015:003";
            t.Name = "P015_003_wipe";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P015:004";
            t.Name = "P015_004_roll";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P015:005";
            t.Name = "P015_005";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P016:001";
            t.Name = "Voice_001_25";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P016:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P016:002";
            t.Name = "P016_002_cut";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P016:003";
            t.Name = "P004_002_candyBottle";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P016:006";
            t.Name = "P007_016_squeeze";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P016:001_02";
            t.Name = "Voice_001_7:Voice_001_8:Voice_001_9";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P017:001";
            t.Name = "Voice_001_26";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P017:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P017:002";
            t.Name = "P006_002_lidOpen";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P017:003";
            // The Name differs from P017:002 only in its last word. Each key points to its own
            // record.
            t.Name = "P006_002_lidClose";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P017:004";
            t.Name = "P006_004_juicerStart";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P017:007";
            t.Name = "P006_007_juice";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P017:008";
            t.Name = "Common_glass";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P017:009";
            t.Name = "P006_009_button";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P018:001";
            t.Name = "Voice_001_27";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P018:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P018:002";
            // Reuses the Name of P015:003 under a P018 key.
            t.Name = "P015_003_wipe";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P018:003";
            t.Name = "Common_007_1:Common_007_2:Common_007_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P019:001";
            t.Name = "Voice_001_28";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P019:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P019:002";
            t.Name = "P019_002_fryingpan";
            t.Delay = 0f;
            // Loops, and P019:003 also loops with a Name reused from P009:004.
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P019:003";
            t.Name = "P009_004_flame";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P019:004";
            t.Name = "P019_004_frying1:P019_004_frying2:P019_004_frying3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P019:005";
            t.Name = "Common_007_1:Common_007_2:Common_007_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P019:006";
            t.Name = "P019_006";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P019:007";
            // Three entries, where the first has no numeric suffix and the later ones end in "_2"
            // and "_3", as with Common:017.
            t.Name = "P019_007:P019_007_2:P019_007_3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P020:001";
            t.Name = "Voice_001_29";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P020:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P020:003";
            t.Name = "P020_003";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P020:004";
            t.Name = "P004_005_squishy1:P004_005_squishy2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P020:001_02";
            t.Name = "Voice_001_7:Voice_001_8:Voice_001_9";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:001";
            t.Name = "Voice_001_30";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:002";
            t.Name = "P021_002_oven";
            t.Delay = 0f;
            // Both P021:002 and P021:003 loop. P022:008 reuses P021:003's Name and flag under its
            // own key.
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:003";
            t.Name = "P021_003_ovenTime";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:004";
            t.Name = "P021_004_ovenOpen";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:005";
            // The key number "005" and the "004" inside the Name differ. Lookups depend only on
            // the key.
            t.Name = "P021_004_ovenClose";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:006";
            t.Name = "P021_006_Plate3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:007";
            // P021:006 and P021:007 have different Names, with the latter's being a prefix of the
            // former's. Name is never matched with StartsWith, so there is no overlap in lookups.
            t.Name = "P021_006_Plate";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P021:008";
            t.Name = "P021_008_bell";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:001";
            t.Name = "Voice_001_31";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:001_01";
            t.Name = "BGM_game1";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:002";
            t.Name = "Main_004_refrigerator_open";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:003";
            t.Name = "P022_003_fridgeDoorClose";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:005";
            t.Name = "P021_006_Plate3";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:006";
            t.Name = "P021_006_Plate";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:007";
            // Carries Main:014's Name and looping flag under a P022 key. Lis("Main") does not
            // return it, because matching uses the key.
            t.Name = "Main_014";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:008";
            t.Name = "P021_003_ovenTime";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P022:009";
            t.Name = "P021_008_bell";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P023:001";
            t.Name = "Voice_001_32";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P023:001_01";
            t.Name = "BGM_game2";
            t.Delay = 0f;
            t.IsLoop = true;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "P023:002";
            // The last P entry. P023 has three keys, and Lis("P023") returns exactly those.
            t.Name = "P001_004_pour_02";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);



            t = new SoundTemplate();
            // Start of the Voice group, whose item parts combine a role and a number. Lis("Voice")
            // returns all 59 Voice entries, while Lis("Voice","role1") returns none, because
            // "role1" is not a whole segment of "role1_001".
            t.key = "Voice:role1_001";
            t.Name = "Voice_role1_001";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // Lis("Voice","role1_002") builds "Voice:role1_002:" and returns this entry only.
            t.key = "Voice:role1_002";
            t.Name = "Voice_role1_002";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_003";
            t.Name = "Voice_role1_003";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_004";
            t.Name = "Voice_role1_004";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_005";
            t.Name = "Voice_role1_005";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_006";
            t.Name = "Voice_role1_006";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_007";
            t.Name = "Voice_role1_007";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_008";
            t.Name = "Voice_role1_008";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_009";
            t.Name = "Voice_role1_009";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_010";
            t.Name = "Voice_role1_010";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_011";
            t.Name = "Voice_role1_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_012";
            t.Name = "Voice_role1_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_013";
            t.Name = "Voice_role1_013";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role1_014";
            // A two-entry Name. Each role group's "_014" entry has the same layout, except
            // role3's, which holds a single name.
            t.Name = "Voice_role1_014_1:Voice_role1_014_2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The role2 entries repeat role1's numbering, "001" to "014", under their own item
            // parts, so keys never collide across roles.
            t.key = "Voice:role2_001";
            t.Name = "Voice_role2_001";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_002";
            t.Name = "Voice_role2_002";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_003";
            t.Name = "Voice_role2_003";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_004";
            t.Name = "Voice_role2_004";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_005";
            t.Name = "Voice_role2_005";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_006";
            t.Name = "Voice_role2_006";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_007";
            t.Name = "Voice_role2_007";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_008";
            t.Name = "Voice_role2_008";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_009";
            t.Name = "Voice_role2_009";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_010";
            t.Name = "Voice_role2_010";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_011";
            t.Name = "Voice_role2_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_012";
            t.Name = "Voice_role2_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_013";
            t.Name = "Voice_role2_013";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role2_014";
            t.Name = "Voice_role2_014_1:Voice_role2_014_2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The role3 entries cover "001" to "014". Like the others, each is reachable through
            // Tem("Voice","role3_NNN").
            t.key = "Voice:role3_001";
            t.Name = "Voice_role3_001";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_002";
            t.Name = "Voice_role3_002";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_003";
            t.Name = "Voice_role3_003";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_004";
            t.Name = "Voice_role3_004";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_005";
            t.Name = "Voice_role3_005";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_006";
            t.Name = "Voice_role3_006";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_007";
            t.Name = "Voice_role3_007";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_008";
            t.Name = "Voice_role3_008";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_009";
            t.Name = "Voice_role3_009";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_010";
            t.Name = "Voice_role3_010";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_011";
            t.Name = "Voice_role3_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_012";
            t.Name = "Voice_role3_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_013";
            t.Name = "Voice_role3_013";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role3_014";
            // Unlike the "_014" entries of the other roles, this Name holds a single entry without
            // a colon.
            t.Name = "Voice_role3_014";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The role4 entries complete the four role groups, with 14 keys each.
            t.key = "Voice:role4_001";
            t.Name = "Voice_role4_001";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_002";
            t.Name = "Voice_role4_002";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_003";
            t.Name = "Voice_role4_003";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_004";
            t.Name = "Voice_role4_004";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_005";
            t.Name = "Voice_role4_005";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_006";
            t.Name = "Voice_role4_006";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_007";
            t.Name = "Voice_role4_007";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_008";
            t.Name = "Voice_role4_008";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_009";
            t.Name = "Voice_role4_009";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_010";
            t.Name = "Voice_role4_010";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_011";
            t.Name = "Voice_role4_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_012";
            t.Name = "Voice_role4_011";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_013";
            t.Name = "Voice_role4_013";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:role4_014";
            // A two-entry Name that closes the role4 group.
            t.Name = "Voice_role4_014_1:Voice_role4_014_2";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The chef entries start at "005". Tem("Voice","chef_001") returns null because no
            // such key is added.
            t.key = "Voice:chef_005";
            t.Name = "Voice_chef_005";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            t.key = "Voice:chef_006";
            t.Name = "Voice_chef_006";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);


            t = new SoundTemplate();
            // The last entry added. A new entry can go anywhere inside the if block, as long as
            // its key is not already used.
            t.key = "Voice:chef_007";
            t.Name = "Voice_chef_007";
            t.Delay = 0f;
            t.IsLoop = false;
            t.Volume = 1f;
            msData.Add(t.key, t);

        }

        // Returns the shared dictionary itself, not a copy, on both the first and later calls.
        return msData;

    }
        /// <summary>
        /// Returns the single template whose key equals the arguments joined with ":", or null. For
        /// example, Tem("P001","001") looks up "P001:001". A single combined string such as
        /// Tem("P001:001") works the same way. Unlike Lis, no trailing colon is added and no prefix
        /// matching is done, so Tem("P001") returns null because no key is just "P001".
        /// </summary>
        public static SoundTemplate Tem(params object[] keys)
    {
        // Makes sure the table exists before the direct read of msData below.
        Dic();

        // Reads keys[0] without a length check, so calling Tem with no arguments throws an
        // IndexOutOfRangeException. A null first element throws a NullReferenceException.
        StringBuilder key = new StringBuilder(keys[0].ToString());
        if(keys.Length > 1){
            // Starts at the second argument because the first is already in the builder. A colon
            // goes before each later segment, so ("Voice","chef_005") gives "Voice:chef_005".
            for (int i = 1; i < keys.Length; i++)
            {
                // Each segment is turned into text with ToString, so an int 5 becomes "5", not
                // "005", and misses keys written with leading zeros.
                key.Append(":").Append(keys[i].ToString());
            }
        }
        
        SoundTemplate t = null;
        // An exact, case-sensitive key comparison using the dictionary's default string comparer.
        // "p001:001" finds nothing.
        if (msData.TryGetValue(key.ToString(), out t))
        {
            // Returns the shared stored instance, the same object Lis would return for the same
            // key.
            return t;
        }
        // A missing key gives null rather than an exception, so callers must check the result
        // before using it.
        return null;
    }
}

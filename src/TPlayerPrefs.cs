/*
 * Keeps typed game settings as strings in one static in-memory dictionary, persisted as a binary
 * file in Unity's data folders. Each key is stored under a type prefix: "b" bool, "f" float, "l"
 * long, "i" int, "bt" byte, "ui" ulong, "s" string. So SetInt("MyCoin", 50) and
 * SetString("MyCoin", "x") are two separate entries. Setters change only memory and broadcast the
 * change; nothing reaches disk until Save. The getters reload from the file when the dictionary is
 * empty. Two byte-array methods export and import the same format, copying a fixed set of
 * ObscuredPrefs ints into and out of the dictionary around it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;

public class TPlayerPrefs
{
    /// <summary>
    /// Shared by every static member; it holds prefixed keys mapped to the values' string forms.
    /// readBinaryFromFile swaps in a new instance, so a held reference to it is not kept in sync.
    /// </summary>
    static Dictionary<string,string> m_PlayerPreference;

    public TPlayerPrefs(){}

    /// <summary>
    /// Runs once, on first use of the class. It builds the dictionary and loads the file, so the
    /// first Get sees the saved data without an explicit Load call.
    /// </summary>
    static TPlayerPrefs()
    {
        m_PlayerPreference = new Dictionary<string,string>();
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Set before the load below, and only on iOS.
            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        }
        if(m_PlayerPreference.Count <= 0)
            TPlayerPrefs.Load("TPlayerPrefs");
    }

    /// <summary>
    /// Goes further than this class's data. PlayerPrefs.DeleteAll clears every Unity PlayerPrefs
    /// entry of the app. Then the dictionary is cleared and the save file removed.
    /// </summary>
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
        m_PlayerPreference.Clear();
        File.Delete(pathForDocumentsFile());
    }

    /// <summary>
    /// Removes the key exactly as passed, with no type prefix added. To drop a value written by
    /// SetInt("x"), pass "ix". The file keeps the entry until the next Save.
    /// </summary>
    public static void Deletekey(string key)
    {
        if (m_PlayerPreference.Count >= 0)
            m_PlayerPreference.Remove(key);
    }

    public static bool GetBool(string key, bool defaultvalue = false)
    {
        // Reloads from the file whenever the dictionary is empty, so the first read after a fresh
        // start comes from disk. DeleteAll removes the file, so nothing comes back after it.
        if (m_PlayerPreference.Count <= 0)
            Load("GetBool");

        string t;
        // A missing key and an unparsable string both give defaultvalue. For example, a stored
        // "True" parses to true, while "yes" throws FormatException and returns the default.
        if (m_PlayerPreference.TryGetValue("b" + key, out t))
        {
            try
            {
                return bool.Parse(t);
            }
            catch (FormatException ex)
            {
                return defaultvalue;
            }
        }
        return defaultvalue;
    }

    public static float GetFloat(string key, float defaultvalue = 0.0f)
    {
        if (m_PlayerPreference.Count <= 0)
            Load("GetFloat");

        string t;
        if (m_PlayerPreference.TryGetValue("f" + key, out t))
        {
            try
            {
                // Parsed with the current culture, matching the culture-dependent ToString in
                // SetFloat.
                return float.Parse(t);
            }
            catch (FormatException ex)
            {
                return defaultvalue;
            }
        }
        return defaultvalue;
    }

    public static long GetLong(string key, long defaultvalue = 0)
    {
        if (m_PlayerPreference.Count <= 0)
            Load("GetLong");

        string t;
        if (m_PlayerPreference.TryGetValue("l" + key, out t))
        {
            try
            {
                return long.Parse(t);
            }   
            catch (FormatException ex)
            {
                return defaultvalue;
            }
        }
        return defaultvalue;
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        if (m_PlayerPreference.Count <= 0)
            Load("GetInt");

        string t;
        if (m_PlayerPreference.TryGetValue("i" + key, out t))
        {
            try
            {
                return int.Parse(t);
            }   
            catch (FormatException ex)
            {
                return defaultValue;
            }
        }
        return defaultValue;
    }

    public static byte GetByte(string key, byte defaultValue = 0)
    {
        if (m_PlayerPreference.Count <= 0)
            Load("GetByte");

        string t;
        // "bt" is the byte prefix, so a byte key never collides with the int prefix "i".
        if (m_PlayerPreference.TryGetValue("bt" + key, out t))
        {
            try
            {
                return byte.Parse(t);
            }   
            catch (FormatException ex)
            {
                return defaultValue;
            }
        }
        return defaultValue;
    }

    public static ulong GetUInt64(string key, ulong defaultValue = 0)
    {
        if (m_PlayerPreference.Count <= 0)
            Load("GetUInt64");

        string t;
        if (m_PlayerPreference.TryGetValue("ui" + key, out t))
        {
            try
            {
                return ulong.Parse(t);
            }   
            catch (FormatException ex)
            {
                return defaultValue;
            }
        }
        return defaultValue;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (m_PlayerPreference.Count <= 0)
            Load("GetString");

        string t;
        // Strings are returned as stored, with no conversion.
        if (m_PlayerPreference.TryGetValue("s" + key, out t))
        {
            try
            {
                return t;
            }   
            catch (FormatException ex)
            {
                return defaultValue;
            }
        }
        return defaultValue;
    }

    /// <summary>
    /// Like Deletekey, checks the raw key against the prefixed dictionary keys and does not trigger
    /// a load.
    /// </summary>
    public static bool HasKey(string key)
    {
        return m_PlayerPreference.ContainsKey(key);
    }

    /// <summary>
    /// Each setter writes value.ToString() under its prefix, replacing any earlier value. It then
    /// broadcasts "OnTValueChange" with the unprefixed key and the typed value. Listeners hear
    /// about the change before it is saved.
    /// </summary>
    public static void SetFloat(string key, float value)
    {
        if (m_PlayerPreference.ContainsKey("f" + key))
        {
            m_PlayerPreference["f" + key] = value.ToString();
        }
        else
        {
            m_PlayerPreference.Add("f" + key, value.ToString());
        }
        LVEventListener.Broadcast("OnTValueChange", key, value);
    }

    public static void SetLong(string key, long value)
    {
        if (m_PlayerPreference.ContainsKey("l" + key))
        {
            m_PlayerPreference["l" + key] = value.ToString();
        }
        else
        {
            m_PlayerPreference.Add("l" + key, value.ToString());
        }
        LVEventListener.Broadcast("OnTValueChange", key, value);
    }

    public static void SetBool(string key, bool value)
    {
        if (m_PlayerPreference.ContainsKey("b" + key))
        {
            m_PlayerPreference["b" + key] = value.ToString();
        }
        else
        {
            m_PlayerPreference.Add("b" + key, value.ToString());
        }
        LVEventListener.Broadcast("OnTValueChange", key, value);
    }

    public static void SetByte(string key, byte value)
    {
        if (m_PlayerPreference.ContainsKey("bt" + key))
        {
            m_PlayerPreference["bt" + key] = value.ToString();
        }
        else
        {
            m_PlayerPreference.Add("bt" + key, value.ToString());
        }
        LVEventListener.Broadcast("OnTValueChange", key, value);
    }

    public static void SetInt(string key, int value)
    {
        if (m_PlayerPreference.ContainsKey("i" + key))
        {
            m_PlayerPreference["i" + key] = value.ToString();
        }
        else
        {
            m_PlayerPreference.Add("i" + key, value.ToString());
        }
        LVEventListener.Broadcast("OnTValueChange", key, value);
    }

    public static void SetUInt64(string key, ulong value)
    {
        if (m_PlayerPreference.ContainsKey("ui" + key))
        {
            m_PlayerPreference["ui" + key] = value.ToString();
        }
        else
        {
            m_PlayerPreference.Add("ui" + key, value.ToString());
        }
        LVEventListener.Broadcast("OnTValueChange", key, value);
    }

    public static void SetString(string key, string value)
    {
        if (m_PlayerPreference.ContainsKey("s" + key))
        {
            m_PlayerPreference["s" + key] = value;
        }
        else
        {
            m_PlayerPreference.Add("s" + key, value);
        }
        LVEventListener.Broadcast("OnTValueChange", key, value);
    }

    public static void Save()
    {
        // Listeners get "data_save_start" before any writing and "data_save_end" only after the
        // file is closed.
        DHNotificationCenter.instance.PostNotification("OnMessage", "data_save_start");

        // The anti-cheat prefs are saved before the file, so they are persisted even if file
        // creation throws.
        ObscuredPrefs.Save();
        FileStream file = null;

        string path = pathForDocumentsFile();
        // File.Create truncates an existing file, so the file always holds exactly the current
        // dictionary.
        file = File.Create(path);

        BinaryWriter bWriter = new BinaryWriter(file);
        // Layout: an Int32 pair count, then key and value per pair as BinaryWriter length-prefixed
        // UTF-8 strings. One pair "iMyCoin"→"50" gives 4 count bytes, then 1+7 bytes, then 1+2
        // bytes.
        bWriter.Write(m_PlayerPreference.Count);
        foreach (KeyValuePair<string, string> kvp in m_PlayerPreference)
        {
            bWriter.Write(kvp.Key);
            // A null value, which SetString allows, is written as an empty string, so it reads
            // back as "".
            bWriter.Write(kvp.Value ?? string.Empty);
        }
        bWriter.Flush();
        file.Close();
        DHNotificationCenter.instance.PostNotification("OnMessage", "data_save_end");
    }

    /// <summary>
    /// The argument only names the caller; loading is the same for every caller.
    /// </summary>
    public static void Load(string strFrom)
    {
        readBinaryFromFile();
    }

    public static string pathForDocumentsFile()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android and iOS both use the app's persistent data folder.
            string path = Application.persistentDataPath + "/binary_zombietap.dat";
            return path;
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.persistentDataPath + "/binary_zombietap.dat";
            return path;
        }
        else
        {
            // Drops the last seven characters of dataPath. In the Unity Editor dataPath ends in
            // "/Assets", so the file lands in the project folder.
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 7);
            path += "/binary_zombietap.dat";
            return path;
        }
    }

    public static string readBinaryFromFile()
    {
        string path = TPlayerPrefs.pathForDocumentsFile();
        Debug.Log("------Load--------" + File.Exists(path) + "path:" + path);

        // A missing file leaves the dictionary unchanged. If it was empty, it stays empty, and
        // every later Get tries the load again.
        if(File.Exists(path))
        {
            FileStream file = File.Open(path ,FileMode.Open);
            BinaryReader bReader = new BinaryReader(file);
            // Reads into a separate dictionary and swaps it in only after all pairs are read. A
            // truncated or corrupt file keeps the previous contents. A repeated key keeps its last
            // value.
            Dictionary<string,string> loaded = new Dictionary<string,string>();
            try
            {
                int count = bReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string tempString = bReader.ReadString();
                    string tempValue = bReader.ReadString();
                    loaded[tempString] = tempValue;
                }
                m_PlayerPreference = loaded;
            }
            catch (Exception)
            {
            }
            file.Close();
        }
        // Always returns null; the result is the updated dictionary.
        return null;
    }

    public static byte[] WriteValuesToBytesBySerialize()
    {
        // Copies the seven ObscuredPrefs ints into the dictionary first, so the exported bytes
        // include them. Each goes through SetInt, so each also broadcasts "OnTValueChange".
        AddToDictionary();

        MemoryStream mStream = new MemoryStream();
        BinaryWriter bWriter = new BinaryWriter(mStream);

        // Uses the same layout as Save, so these bytes and the save file are interchangeable. This
        // method writes nothing to disk.
        bWriter.Write (m_PlayerPreference.Count);
        foreach (KeyValuePair<string, string> kvp in m_PlayerPreference)
        {
            bWriter.Write(kvp.Key);
            bWriter.Write(kvp.Value ?? string.Empty);
        }
        bWriter.Flush();

        return mStream.ToArray();
    }

    public static void ReadValuesFromBytesByDeserialize(byte[] data)
    {
        int length = data == null ? 0 : data.Length;
        // Null or empty input posts "data_load_fail" and leaves all state unchanged.
        if(length <= 0 || data == null )
        {
            DHNotificationCenter.instance.PostNotification("OnMessage", "data_load_fail");
            return;
        }
        DHNotificationCenter.instance.PostNotification("OnMessage", "data_load_start");

        MemoryStream mStream = new MemoryStream(data);
        BinaryReader bReader = new BinaryReader(mStream);

        int count;

        count = bReader.ReadInt32();
        for (int i = 0; i < count; i++) {
            string tempString = bReader.ReadString ();
            string tempValue = bReader.ReadString ();
            // Merges rather than replaces. Keys absent from the data keep their current values,
            // and keys in both take the incoming value.
            if (m_PlayerPreference.ContainsKey(tempString))
            {
                m_PlayerPreference[tempString] = tempValue;
            }
            else
            {
                m_PlayerPreference.Add(tempString, tempValue);
            }
        }
        // Pushes the seven int entries just merged back into ObscuredPrefs. Save then writes both
        // ObscuredPrefs and the file, so the import survives a restart.
        RemoveFromDictionary();
        DHNotificationCenter.instance.PostNotification("OnMessage", "data_load_finish");
        Save();
    }

    /// <summary>
    /// Reads the level, damage level, coin count and four purchase flags from ObscuredPrefs.
    /// Missing ObscuredPrefs keys come back as 0 and are stored as 0.
    /// </summary>
    static void AddToDictionary()
    {
        int level = ObscuredPrefs.GetInt("p_current_lv" );
        int passive = ObscuredPrefs.GetInt("p_current_dmg_lv" );

        int c1_bought = ObscuredPrefs.GetInt("chr_bought_0" );
        int c2_bought = ObscuredPrefs.GetInt("chr_bought_1" );
        int c3_bought = ObscuredPrefs.GetInt("chr_bought_2" );
        int c4_bought = ObscuredPrefs.GetInt("chr_bought_3" );

        int myCoin = ObscuredPrefs.GetInt("MyCoin" );

        TPlayerPrefs.SetInt("p_current_lv", level);
        TPlayerPrefs.SetInt("p_current_dmg_lv", passive);
        TPlayerPrefs.SetInt("MyCoin", myCoin);

        TPlayerPrefs.SetInt("chr_bought_0", c1_bought);
        TPlayerPrefs.SetInt("chr_bought_1", c2_bought);
        TPlayerPrefs.SetInt("chr_bought_2", c3_bought);
        TPlayerPrefs.SetInt("chr_bought_3", c4_bought);
    }

    /// <summary>
    /// Reverse of AddToDictionary. Any of the seven "i"-prefixed entries absent after the merge is
    /// read as 0 and written to ObscuredPrefs as 0.
    /// </summary>
    static void RemoveFromDictionary()
    {
        int myCoin = TPlayerPrefs.GetInt("MyCoin", 0);

        int level = TPlayerPrefs.GetInt("p_current_lv", 0);
        int passive = TPlayerPrefs.GetInt("p_current_dmg_lv", 0);

        int c1_bought = TPlayerPrefs.GetInt("chr_bought_0", 0);
        int c2_bought = TPlayerPrefs.GetInt("chr_bought_1", 0);
        int c3_bought = TPlayerPrefs.GetInt("chr_bought_2", 0);
        int c4_bought = TPlayerPrefs.GetInt("chr_bought_3", 0);

        ObscuredPrefs.SetInt("chr_bought_0", c1_bought);
        ObscuredPrefs.SetInt("chr_bought_1", c2_bought);
        ObscuredPrefs.SetInt("chr_bought_2", c3_bought);
        ObscuredPrefs.SetInt("chr_bought_3", c4_bought);

        ObscuredPrefs.SetInt("p_current_lv", level);
        ObscuredPrefs.SetInt("p_current_dmg_lv", passive);

        ObscuredPrefs.SetInt("MyCoin", myCoin);
    }
}

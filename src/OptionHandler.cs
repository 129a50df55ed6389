/*
 * Keeps toggle settings in PlayerPrefs under "Settings" as one string of name:value pairs
 * separated by semicolons, mirrored in a dictionary and on checkbox images. LoadSetting parses
 * that string, writing defaults first if none exist, and shows Checked or Unchecked on each
 * GameObject whose name matches. CheckedChanged flips one toggle, rewrites its pair in the string
 * and saves it again. The properties read the dictionary, falling back to true, or false for
 * ChkMute, when a name was never loaded.
 */
using UnityEngine; 
using System.Collections.Generic; 
using UnityEngine.UI; 

public class OptionHandler : MonoBehaviour { 
    public Sprite Checked; 
    public Sprite Unchecked; 
    string CurrentSetting; 
    Dictionary<string,bool> Settings = new Dictionary<string, bool>(); 

    void Start() { 
        LoadSetting(); 
    } 

    public void LoadSetting() { 
        CurrentSetting = PlayerPrefs.GetString("Settings"); 
        // With no saved string, three defaults all set to true are stored and then parsed below
        // like any saved value.
        if (CurrentSetting == string.Empty) { 
            CreateSettings(); 
        } 
        string[] Settings = CurrentSetting.Split(';'); 
        foreach (string setting in Settings) { 
            string[] NameValue = setting.Split(':'); 
            // Pieces without a colon, such as an empty piece after a trailing semicolon, are
            // skipped.
            if (NameValue.Length < 2) { 
                Debug.Log(setting); 
                continue; 
            } 
            GameObject GO = GameObject.Find(NameValue[0]); 
            if (GO == null) { 
                continue; 
            } 
            Image i = GO.GetComponent<Image>(); 
            if (i == null) { 
                continue; 
            } 
            // Only names with a matching Image object reach the dictionary, so properties for the
            // others fall back to their defaults.
            this.Settings.Add(NameValue[0],NameValue[1] == "true"); 
            if (Checked == null || Unchecked == null) { 
                continue; 
            } 
            i.sprite = (NameValue[1] == "true") ? Checked : Unchecked; 
        } 
    } 

    private void CreateSettings() { 
        CurrentSetting += string.Format("{0}:true;","ChkMovement"); 
        CurrentSetting += string.Format("{0}:true;","ChkShipSound"); 
        CurrentSetting += string.Format("{0}:true","ChkRenderBackground");  
        PlayerPrefs.SetString("Settings",CurrentSetting); 
    } 

    private void NewSetting(string setting,bool value) { 
        CurrentSetting += string.Format(";{0}:{1}",setting,(value) ? "true" : "false"); 
        Settings.Add(setting,value); 
        PlayerPrefs.SetString("Settings",CurrentSetting); 
    } 

    public void CheckedChanged(GameObject obj) { 
        Image i = obj.GetComponent<Image>(); 
        if (i == null) { 
            return; 
        } 
        // Toggles by text replacement, so "ChkMovement:true" becomes "ChkMovement:false" in the
        // saved string, choosing the direction from the sprite currently shown.
        if (Settings.ContainsKey(obj.name)) { 
            if (i.sprite == Checked) { 
                Debug.Log(obj.name+" Unchecked"); 
                Settings[obj.name] = false; 
                CurrentSetting = CurrentSetting.Replace(string.Format("{0}:true",obj.name), 
                    string.Format("{0}:false",obj.name)); 
                PlayerPrefs.SetString("Settings",CurrentSetting); 
            } else if (i.sprite == Unchecked) { 
                Debug.Log(obj.name+" Checked"); 
                Settings[obj.name] = true; 
                CurrentSetting = CurrentSetting.Replace(string.Format("{0}:false",obj.name), 
                    string.Format("{0}:true",obj.name)); 
                PlayerPrefs.SetString("Settings",CurrentSetting); 
            } 
        } else { 
            // An unknown toggle is appended with the state it is about to switch to, which is the
            // opposite of Checked.
            NewSetting(obj.name,i.sprite != Checked); 
        } 

        if (Checked == null || Unchecked == null) { 
            return; 
        } 

        // The sprite flips last, so the checks above read the state from before the click.
        i.sprite = (i.sprite == Checked) ? Unchecked : Checked; 
    } 

    public bool ShipSound { get { bool val = false; if (Settings.TryGetValue("ChkShipSound",out val)) { return val; } return true; }} 
    public bool Movement { get { bool val = false; if (Settings.TryGetValue("ChkMovement",out val)) { return val; } return true; }} 
    public bool Background { get { bool val = false; if (Settings.TryGetValue("ChkRenderBackground",out val)) { return val; } return true; }} 
    public bool Mute { get { bool val = false; if (Settings.TryGetValue("ChkMute",out val)) { return val; } return false; }} 
}

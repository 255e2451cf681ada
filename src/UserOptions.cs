/*
 * Holds language, sound and music settings and round-trips them through JSON under three fixed
 * keys, storing the language as its int value. The constructor's defaults (sound and music on,
 * language from the system) hold only until ReadFromJson, which overwrites all three.
 */
using UnityEngine;

public class UserOptions 
{
    public LangType Language;
	public bool Sound;
	public bool Music;

    private const string LANGUAGE_KEY = "Language";
    private const string SOUND_KEY = "Sound";
    private const string MUSIC_KEY = "Music";

	public UserOptions()
	{
		Sound = true;
		Music = true;
        Language = LanguageController.ChooseDefaultLanguage(Application.systemLanguage);
	}

	public void ReadFromJson(JsonObject.JSON jsonObject)
	{
        Language = (LangType)jsonObject.ToInt(LANGUAGE_KEY);
		Sound = jsonObject.ToBoolean(SOUND_KEY);
		Music = jsonObject.ToBoolean(MUSIC_KEY);
	}

	public string ToJsonString()
	{
		JsonObject.JSON result = new JsonObject.JSON();
        result.fields.Add(LANGUAGE_KEY, (int)Language);
        result.fields.Add(SOUND_KEY, Sound);
        result.fields.Add(MUSIC_KEY, Music);
		return result.serialized;
	}

}

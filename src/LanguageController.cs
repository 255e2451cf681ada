/*
 * Loads localized strings from the "languages" text resource into a static table and serves
 * lookups by element and language. The instance only wires things up in Initialize: it subscribes
 * to language switching, loads the table, applies the saved language and reports the system
 * language to analytics. ChangeLanguage stores and saves the choice, refreshes every tagged
 * localized text, image and transform, and then raises both the static C# event and a published
 * LanguageChanged event. GetText loads the table lazily if nothing has loaded it yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

public class LanguageController : IInitializable
{

    public class ElementData
    {
        public LangElement Element { get; set; }
        public Dictionary<LangType, string> Text;
    }

    public class MainGameSettings
    {
        public MainGameSettings()
        {
            textElements = new List<TextElement>();
        }

        public List<TextElement> textElements { get; set; }

        public void TryAddElement(ElementData data)
        {
            var element = new TextElement();
            element.langElement = data.Element;
            element.Localization = data.Text;
            textElements.Add(element);
        }

        public string GetText(LangElement element)
        {
            return GetText(element, CurrentLanguage);
        }

        /// <summary>
        /// Scans entries in insertion order and returns the first one for this element that has
        /// text in this language. "empty" means no entry has it, and NONE and VariousTitle always
        /// give "N/A".
        /// </summary>
        public string GetText(LangElement element, LangType language)
        {
            if (element == LangElement.NONE || element == LangElement.VariousTitle)
            {
                return "N/A";
            }
            
            foreach (var item in textElements)
            {
                if (item.langElement == element && item.Localization.ContainsKey(language))
                {
                    return item.Localization[language];
                }
            }

            return "empty";
        }
    }

    public class TextElement
    {
        public TextElement()
        {
            Localization = new Dictionary<LangType, string>();
        }

        public LangElement langElement { get; set; }
        public Dictionary<LangType, string> Localization;
    }

    public static event Action OnLanguageChanged;

    public static LangType CurrentLanguage {get; protected set; }

    private readonly LanguageView _view;
    private readonly IAnalyticsController _analyticsController;

    private static bool _isLoaded;

    private static MainGameSettings _settings = new MainGameSettings();

    public LanguageController(LanguageView view, IAnalyticsController analyticsController)
    {
        _view = view;
        _analyticsController = analyticsController;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.SwitchLanguage>();
        
        LoadData();
        
        ChangeLanguage(UserDataHolder.Options.Language);
        _analyticsController.SendSystemLanguageEvent();
    }

    public static void ChangeLanguage(LangType lang)
    {
        CurrentLanguage = lang;
        UserDataHolder.Options.Language = lang;
        UserDataHolder.SaveOptions();

        // Scene objects are refreshed before either event fires.
        SetTextForAll();

        FireLangChangedEvent();
    }

    public static LangType GetCurrentLanguage()
    {
        return CurrentLanguage;
    }

    public static void SetImage(GUILocalizedImage img)
    {
        img.ChangeLanguage(CurrentLanguage);
    }

    public static void SetTextForAll()
    {
        // Only active objects with these exact tags are found. Tagged objects without the matching
        // component are skipped.
        foreach (var item in GameObject.FindGameObjectsWithTag("localizedText"))
        {
            GUILocalizedText localized = item.GetComponent<GUILocalizedText>();
            if (localized) localized.UpdateText();
        }

        foreach (var item in GameObject.FindGameObjectsWithTag("localizedImage"))
        {
            GUILocalizedImage localized = item.GetComponent<GUILocalizedImage>();
            if (localized) localized.ChangeLanguage(CurrentLanguage);
        }

        foreach (var item in GameObject.FindGameObjectsWithTag("localizedTransform"))
        {
            GUILocalizedTransform localized = item.GetComponent<GUILocalizedTransform>();
            if (localized) localized.UpdateTransform();
        }
    }

    public static void FireLangChangedEvent()
    {
        if (OnLanguageChanged != null) OnLanguageChanged();
        EventPublisher.Publish(new Events.LanguageChanged(CurrentLanguage));
    }

    public static void LoadData()
    {
        var file =
            ((TextAsset) Resources.Load("languages", typeof (TextAsset))).text.Split('\n').ToList();
        // The first line is a header and is dropped. Each call appends to the table without
        // clearing it, so loading twice (Initialize after an earlier lazy GetText) adds a second
        // copy that lookups never reach.
        file.RemoveAt(0);

        foreach (var line in file)
        {
            InitElements(line);
        }
        _isLoaded = true;
    }

    private static void InitElements(string line)
    {
        var words = line.Split(';');

        var element = new ElementData();
        element.Text = new Dictionary<LangType, string>();

        // Column 0 names the LangElement and column i holds the text for (LangType)i. For example,
        // the row "AppName;A;;C" maps language 1 to A and language 3 to C, skipping the empty
        // cell. A row with no text cells is still added, with a default Element and no texts. An
        // unknown name in column 0 makes Enum.Parse throw.
        for (var i = 1; i < words.Length; i++)
        {
            if (words[i].Length > 0)
            {
                element.Element = (LangElement) Enum.Parse(typeof (LangElement), words[0]);
                element.Text.Add((LangType) i, words[i]);
            }
        }
        _settings.TryAddElement(element);
    }

    public static string GetText(LangElement element)
    {
        return GetText(element, CurrentLanguage);
    }

    public static string GetText(LangElement element, LangType language)
    {
        if (!_isLoaded)
        {
            LoadData();
        }
        return _settings.GetText(element, language);
    }

    /// <summary>
    /// Russian maps to RU; every other system language falls back to EN.
    /// </summary>
    public static LangType ChooseDefaultLanguage(SystemLanguage language)
    {

         if (language == SystemLanguage.Russian)
         {
             return LangType.RU;
         }

        return LangType.EN;
    }

    public static string GetCurrentLanguageISO()
    {
        var lang = GetCurrentLanguage();
        // Only RU has its own code; any other language reports "en".
        switch (lang)
        {
            case LangType.RU:
                return "ru";
        }

        return "en";
    }

}

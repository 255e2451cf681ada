namespace Events
{
    /// <summary>
    /// Carries the language that is now current.
    /// </summary>
    public class LanguageChanged
    {
        public LangType Language { get; private set; }

        public LanguageChanged(LangType language)
        {
            Language = language;
        }
    }
}

namespace Events
{
    /// <summary>
    /// Asks to switch to the given language.
    /// </summary>
    public class SwitchLanguageRequested
    {
        public LangType Language { get; private set; }

        public SwitchLanguageRequested(LangType language)
        {
            Language = language;
        }
    }
}

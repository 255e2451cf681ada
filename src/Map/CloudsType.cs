namespace Map
{
    /// <summary>
    /// Top is 0, so the default value is Top.
    /// </summary>
    public enum CloudsType
    {
        Top, // Облака наверху
        Bottom // Облака внизу
    }
}

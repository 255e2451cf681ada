namespace Events
{
    /// <summary>
    /// Bank button clicked.
    /// </summary>
    public class BankButtonClicked
    {
    }
}

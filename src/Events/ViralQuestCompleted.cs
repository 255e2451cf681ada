namespace Events
{
    /// <summary>
    /// Published when the viral quest is completed.
    /// </summary>
    public class ViralQuestCompleted
    {
    }
}

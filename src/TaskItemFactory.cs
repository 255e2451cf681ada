/// <summary>
/// Pre-creates 81 AnimatedTaskItem instances through the base factory when Start runs.
/// </summary>
public class TaskItemFactory : BaseFactory<AnimatedTaskItem>
{
    void Start()
    {
        for (int i = 0; i < 81; i++)
        {
            CreateInstance();
        }
    }
}

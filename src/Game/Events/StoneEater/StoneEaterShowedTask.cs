/*
 * Event that names, by key, the task the stone eater has just revealed.
 */
namespace Game.Events.StoneEater
{
    public class StoneEaterShowedTask
    {
        public string Key;
        public StoneEaterShowedTask(string key)
        {
            Key = key;
        }
    }
}

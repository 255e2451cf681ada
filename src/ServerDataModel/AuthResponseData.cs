/*
 * Unwraps the player object from the authentication data; the Player instance is created up front
 * and filled in place.
 */
namespace ServerDataModel
{
    public class AuthResponseData
    {
        public Player player;
        private const string PLAYER_KEY = "player";

        public AuthResponseData()
        {
            player = new Player();
        }


        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            player.ReadFromJson(jsonObject.ToJSON(PLAYER_KEY));
        }
    }
}

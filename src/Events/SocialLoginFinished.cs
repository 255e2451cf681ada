namespace Events
{
    /// <summary>
    /// Carries the response of a finished social login, successful or not.
    /// </summary>
    public class SocialLoginFinished
    {
        public LoginResponse LoginResponse { get; private set; }

        public SocialLoginFinished(LoginResponse loginResponse)
        {
            LoginResponse = loginResponse;
        }
    }
}

/// <summary>
/// Whether a build that allows cheats shows its cheat buttons (CheatBtnState); off unless set.
/// </summary>
public static class CheatSettings
{
    public static bool CanUseCheat;
}

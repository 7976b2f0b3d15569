/// <summary>
/// The game's state shared by its scripts: the level being played, the enemies killed in it, and the
/// player's result (Levelsuccesflag for a win, Mode 1 for a loss).
/// </summary>
public class GlobalScripts
{
    public static int CurrLevelIndex;

    public static int EnemyDeath;

    public static bool Levelsuccesflag;

    public static int Mode;
}

/// <summary>
/// Abstract base that every player type implements, returning its id, attack, defense, distance,
/// type and profession as ints.
/// </summary>
public abstract class APlayer
{
    public abstract int getPlayerid();

    public abstract int getPlayerAtk();

    public abstract int getPlayerDef();

    public abstract int getPlayerDistance();

    public abstract int getPlayerType();

    public abstract int getPlayerProfession();
}

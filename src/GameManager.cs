/*
 * A singleton component that holds one shared integer, buffTime.
 */
using MiniFramework;

public class GameManager : MonoSingleton<GameManager>
{
    public int buffTime;
}

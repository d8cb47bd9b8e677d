/*
 * Names four game modes, from Classic through help, as enum values.
 */
namespace BaseGame
{
    public enum GameMode
    {
        Classic,
        challenge,
        multiplay,
        help

    }
}

/*
 * States of a GamePlay run: the distance count adds only in PLAY and stops at END.
 */
namespace MergeAndRun
{
    public enum GAMEPLAY_STATE
    {
        PLAY,
        PAUSE,
        END
    }
}

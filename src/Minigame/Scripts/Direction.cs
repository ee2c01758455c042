/*
 * Lists two horizontal directions, left and right, as an enum.
 */
namespace Minigame.Scripts
{
    enum Direction
    {
        LEFT,
        RIGHT
    }
}

/*
 * Selects cursors to move; Both's value 3 combines _1 (1) and _2 (2).
 */
namespace Oscilloscope.Screen
{
    public enum CursorMoveMode
    {
        None = 0,
        _1 = 1,
        _2 = 2,
        Both = 3
    }
}

/*
 * Axes along which dragging is allowed: horizontal, vertical or both.
 */
namespace Norvelix
{
    public enum DragAxis
    {
        Horizontal,
        Vertical,
        Both
    }
}

/*
 * Groups an integer id with several Bounds and Corners values that describe one element's layout,
 * held together as a single value type.
 */
namespace App.Layout
{
    internal struct LayoutRecord
    {
        public int Id;
        public Bounds Bounds;
        public Corners Anchor;
        public Corners Margin;
        public Corners Padding;
        public Corners Offset;
        public Corners Extent;
        public Corners Stretch;
        public Bounds Origin;
        public Bounds Ceiling;
        public Bounds Floor;
        public Bounds Limit;
        public Bounds Edge;
        public Bounds Tail;
    }
}

/*
 * Pairs a start and an end anchor with one-byte kind and level values.
 */
namespace BmdgMufG8e7yWUqL7b7;

internal struct MarkedRange
{
    public Anchors.Anchor Start;

    public byte Kind;

    public byte Level;

    public Anchors.Anchor End;
}

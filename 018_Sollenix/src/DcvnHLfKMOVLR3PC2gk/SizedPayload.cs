/*
 * Pairs an unsigned length with a payload value of another type.
 */
#pragma warning disable 1591

namespace DcvnHLfKMOVLR3PC2gk;

internal struct SizedPayload
{
  public uint Length;

  public TsoHU4IhmyaboWJNnh1.xxDoSmIUSXLOPT1ISiM Payload;
}

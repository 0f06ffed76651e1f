/*
 * An enum with one member, Control, whose value is fixed at 10.
 */
namespace Modes;

internal enum ControlKind
{
    Control = 10
}

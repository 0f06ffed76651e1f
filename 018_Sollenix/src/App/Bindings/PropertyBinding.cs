/*
 * Plain struct pairing a SourceRef target with a TargetRef property.
 */
namespace App.Bindings
{
    internal struct PropertyBinding
    {
        public SourceRef Target;
        public TargetRef Property;
    }
}

namespace Bootstrap
{
	/// <summary>
	/// The per-instance hook the constructor calls; the first commit gives it no body, so it is a
	/// partial method without an implementation (the call compiles to nothing).
	/// </summary>
	internal partial class BootstrapTrigger
	{
		static partial void InitializeInstance(BootstrapTrigger instance);
	}
}

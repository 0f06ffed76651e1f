// Small working replacement for SharpRaven's runtime context (not served): describes the running CLR.
namespace SharpRaven.Data.Context
{
    using System;

    public class Runtime
    {
        public string Name { get; private set; }

        public string Version { get; private set; }

        public string RawDescription { get; private set; }

        public static Runtime Create()
        {
            var mono = Type.GetType("Mono.Runtime");
            var name = mono != null ? "Mono" : ".NET Framework";
            return new Runtime { Name = name, Version = Environment.Version.ToString(), RawDescription = name + " " + Environment.Version };
        }
    }
}

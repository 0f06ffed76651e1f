// Stand-in for the TinyIoC container (not served by a registry). Written from this tree's calls:
// register/resolve with singletons, multi-instance types, instances, factories, named and multiple
// registrations, constructor injection with named parameter overloads.
namespace TinyIoC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>Constructor arguments given by parameter name.</summary>
    public sealed class NamedParameterOverloads : Dictionary<string, object>
    {
        public static NamedParameterOverloads Default => new NamedParameterOverloads();

        public static NamedParameterOverloads FromIDictionary(IDictionary<string, object> data)
        {
            var overloads = new NamedParameterOverloads();
            foreach (var pair in data)
            {
                overloads[pair.Key] = pair.Value;
            }

            return overloads;
        }
    }

    /// <summary>What Resolve does with a type that nobody registered.</summary>
    public sealed class ResolveOptions
    {
        /// <summary>Unregistered concrete types are built.</summary>
        public static ResolveOptions Default => new ResolveOptions { AttemptUnregistered = true };

        /// <summary>Unregistered types (and names) fail.</summary>
        public static ResolveOptions FailUnregisteredOnly => new ResolveOptions { AttemptUnregistered = false };

        public bool AttemptUnregistered { get; private set; }
    }

    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type type, Exception inner = null)
            : base("Unable to resolve type: " + type.FullName, inner)
        {
        }
    }

    public class TinyIoCRegistrationException : Exception
    {
        public TinyIoCRegistrationException(string message) : base(message)
        {
        }
    }

    /// <summary>Changes the lifetime or the constructor of one registration.</summary>
    public sealed class RegisterOptions
    {
        private readonly TinyIoCContainer.Registration registration;

        internal RegisterOptions(TinyIoCContainer.Registration registration)
        {
            this.registration = registration;
        }

        public RegisterOptions AsSingleton()
        {
            registration.SetLifetime(true);
            return this;
        }

        public RegisterOptions AsMultiInstance()
        {
            registration.SetLifetime(false);
            return this;
        }

        public RegisterOptions UsingConstructor<TRegister>(Expression<Func<TRegister>> constructor)
        {
            if (!(constructor.Body is NewExpression newExpression))
            {
                throw new TinyIoCRegistrationException("The constructor expression must be a 'new' call.");
            }

            registration.Constructor = newExpression.Constructor;
            return this;
        }
    }

    /// <summary>Changes the lifetime of every registration made by one RegisterMultiple.</summary>
    public sealed class MultiRegisterOptions
    {
        private readonly List<RegisterOptions> options;

        internal MultiRegisterOptions(IEnumerable<RegisterOptions> options)
        {
            this.options = options.ToList();
        }

        public MultiRegisterOptions AsSingleton()
        {
            options.ForEach(o => o.AsSingleton());
            return this;
        }

        public MultiRegisterOptions AsMultiInstance()
        {
            options.ForEach(o => o.AsMultiInstance());
            return this;
        }
    }

    public sealed class TinyIoCContainer : IDisposable
    {
        private readonly object sync = new object();
        private readonly Dictionary<(Type, string), Registration> registrations = new Dictionary<(Type, string), Registration>();

        public static TinyIoCContainer Current { get; } = new TinyIoCContainer();

        public RegisterOptions Register<TRegister>() where TRegister : class
        {
            return Add(typeof(TRegister), string.Empty, new Registration(typeof(TRegister), typeof(TRegister)));
        }

        public RegisterOptions Register<TRegister, TImplementation>()
            where TRegister : class
            where TImplementation : class, TRegister
        {
            return Add(typeof(TRegister), string.Empty, new Registration(typeof(TRegister), typeof(TImplementation)));
        }

        public RegisterOptions Register<TRegister>(TRegister instance) where TRegister : class
        {
            return Add(typeof(TRegister), string.Empty, new Registration(instance));
        }

        public RegisterOptions Register<TRegister>(Func<TinyIoCContainer, NamedParameterOverloads, TRegister> factory)
            where TRegister : class
        {
            return Add(typeof(TRegister), string.Empty, new Registration((c, p) => factory(c, p)));
        }

        public MultiRegisterOptions RegisterMultiple<TRegister>(IEnumerable<Type> implementationTypes)
        {
            return RegisterMultiple(typeof(TRegister), implementationTypes);
        }

        /// <summary>Registers each type under its full name; ResolveAll returns one object of each.</summary>
        public MultiRegisterOptions RegisterMultiple(Type registerType, IEnumerable<Type> implementationTypes)
        {
            var types = implementationTypes.ToList();
            foreach (var type in types)
            {
                if (!registerType.IsAssignableFrom(type))
                {
                    throw new TinyIoCRegistrationException(type.FullName + " does not implement " + registerType.FullName);
                }
            }

            if (types.Distinct().Count() != types.Count)
            {
                throw new TinyIoCRegistrationException("Types registered twice for " + registerType.FullName);
            }

            return new MultiRegisterOptions(types.Select(t => Add(registerType, t.FullName, new Registration(registerType, t))).ToList());
        }

        public TResolve Resolve<TResolve>() where TResolve : class
        {
            return (TResolve)Resolve(typeof(TResolve), string.Empty, NamedParameterOverloads.Default, ResolveOptions.Default);
        }

        public TResolve Resolve<TResolve>(NamedParameterOverloads parameters) where TResolve : class
        {
            return (TResolve)Resolve(typeof(TResolve), string.Empty, parameters, ResolveOptions.Default);
        }

        public TResolve Resolve<TResolve>(string name, NamedParameterOverloads parameters, ResolveOptions options)
            where TResolve : class
        {
            return (TResolve)Resolve(typeof(TResolve), name, parameters, options);
        }

        public object Resolve(Type type)
        {
            return Resolve(type, string.Empty, NamedParameterOverloads.Default, ResolveOptions.Default);
        }

        public IEnumerable<TResolve> ResolveAll<TResolve>() where TResolve : class
        {
            return (IEnumerable<TResolve>)ResolveAllOf(typeof(TResolve));
        }

        /// <summary>
        /// One object of each registration, whatever it is registered under, whose type or instance
        /// implements TResolve (a factory's type is not known before it runs, so factories are left out).
        /// </summary>
        public IEnumerable<TResolve> ResolveAllByInterface<TResolve>() where TResolve : class
        {
            List<Registration> all;
            lock (sync)
            {
                all = registrations.Values.ToList();
            }

            return all.Where(r => r.Implements(typeof(TResolve))).Select(r => (TResolve)r.Get(this, NamedParameterOverloads.Default)).ToList();
        }

        /// <summary>
        /// One object of each registration of the type, named or not, as a typed array.
        /// </summary>
        private Array ResolveAllOf(Type type)
        {
            List<Registration> all;
            lock (sync)
            {
                all = registrations.Where(r => r.Key.Item1 == type).Select(r => r.Value).ToList();
            }

            var result = Array.CreateInstance(type, all.Count);
            for (int i = 0; i < all.Count; i++)
            {
                result.SetValue(all[i].Get(this, NamedParameterOverloads.Default), i);
            }

            return result;
        }

        private static bool IsEnumerableRequest(Type type, out Type itemType)
        {
            bool isEnumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>);
            itemType = isEnumerable ? type.GetGenericArguments()[0] : null;
            return isEnumerable;
        }

        public bool CanResolve<TResolve>() where TResolve : class
        {
            return CanResolve(typeof(TResolve));
        }

        public bool CanResolve(Type type)
        {
            return CanResolve(type, new HashSet<Type>());
        }

        /// <summary>Disposes the disposable objects the container holds as singletons or instances.</summary>
        public void Dispose()
        {
            List<Registration> all;
            lock (sync)
            {
                all = registrations.Values.Distinct().ToList();
                registrations.Clear();
            }

            foreach (var registration in all)
            {
                registration.DisposeInstance(this);
            }
        }

        private RegisterOptions Add(Type registerType, string name, Registration registration)
        {
            lock (sync)
            {
                registrations[(registerType, name)] = registration;
            }

            return new RegisterOptions(registration);
        }

        private Registration Find(Type type, string name)
        {
            lock (sync)
            {
                registrations.TryGetValue((type, name ?? string.Empty), out var registration);
                return registration;
            }
        }

        private object Resolve(Type type, string name, NamedParameterOverloads parameters, ResolveOptions options)
        {
            var registration = Find(type, name);
            if (registration != null)
            {
                return registration.Get(this, parameters ?? NamedParameterOverloads.Default);
            }

            if (string.IsNullOrEmpty(name) && IsEnumerableRequest(type, out var itemType))
            {
                return ResolveAllOf(itemType);
            }

            if (!string.IsNullOrEmpty(name) || !options.AttemptUnregistered || !IsConstructible(type))
            {
                throw new TinyIoCResolutionException(type);
            }

            return Construct(type, null, parameters ?? NamedParameterOverloads.Default);
        }

        private bool CanResolve(Type type, HashSet<Type> visiting)
        {
            if (Find(type, string.Empty) != null || IsEnumerableRequest(type, out _))
            {
                return true;
            }

            if (!IsConstructible(type) || !visiting.Add(type))
            {
                return false;
            }

            bool result = type.GetConstructors().Any(c => c.GetParameters().All(p => CanResolve(p.ParameterType, visiting)));
            visiting.Remove(type);
            return result;
        }

        private static bool IsConstructible(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !type.ContainsGenericParameters;
        }

        /// <summary>
        /// Builds the type with the given constructor, or else with the one of most parameters that
        /// the named overloads and the container can all fill.
        /// </summary>
        internal object Construct(Type type, ConstructorInfo constructor, NamedParameterOverloads parameters)
        {
            var candidates = constructor != null
                ? new[] { constructor }
                : type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).ToArray();

            foreach (var candidate in candidates)
            {
                var infos = candidate.GetParameters();
                if (!infos.All(p => parameters.ContainsKey(p.Name) || CanResolve(p.ParameterType)))
                {
                    continue;
                }

                var args = new object[infos.Length];
                try
                {
                    for (int i = 0; i < infos.Length; i++)
                    {
                        args[i] = parameters.TryGetValue(infos[i].Name, out var value)
                            ? value
                            : Resolve(infos[i].ParameterType, string.Empty, NamedParameterOverloads.Default, ResolveOptions.Default);
                    }

                    return candidate.Invoke(args);
                }
                catch (TargetInvocationException e)
                {
                    throw new TinyIoCResolutionException(type, e.InnerException);
                }
            }

            throw new TinyIoCResolutionException(type);
        }

        /// <summary>One registration: a type to build, a fixed instance or a factory.</summary>
        internal sealed class Registration
        {
            private readonly Type implementation;
            private readonly object instance;
            private readonly Func<TinyIoCContainer, NamedParameterOverloads, object> factory;
            private readonly object sync = new object();
            private bool singleton;
            private object singletonInstance;

            public Registration(Type registerType, Type implementation)
            {
                this.implementation = implementation;

                // Interfaces and abstract classes registered with an implementation give one
                // shared object; a concrete type registered as itself gives a new one each time.
                singleton = registerType.IsInterface || registerType.IsAbstract;
            }

            public Registration(object instance)
            {
                this.instance = instance;
            }

            public Registration(Func<TinyIoCContainer, NamedParameterOverloads, object> factory)
            {
                this.factory = factory;
            }

            public ConstructorInfo Constructor { get; set; }

            public bool Implements(Type type)
            {
                return implementation != null ? type.IsAssignableFrom(implementation) : type.IsInstanceOfType(instance);
            }

            public void SetLifetime(bool asSingleton)
            {
                if (implementation == null)
                {
                    throw new TinyIoCRegistrationException("Only a registered type can change its lifetime.");
                }

                singleton = asSingleton;
            }

            public object Get(TinyIoCContainer container, NamedParameterOverloads parameters)
            {
                if (factory != null)
                {
                    return factory(container, parameters);
                }

                if (implementation == null)
                {
                    return instance;
                }

                if (!singleton)
                {
                    return container.Construct(implementation, Constructor, parameters);
                }

                lock (sync)
                {
                    return singletonInstance ??= container.Construct(implementation, Constructor, parameters);
                }
            }

            public void DisposeInstance(TinyIoCContainer container)
            {
                var held = implementation == null ? instance : singletonInstance;
                if (held is IDisposable disposable && !ReferenceEquals(held, container))
                {
                    disposable.Dispose();
                }
            }
        }
    }
}

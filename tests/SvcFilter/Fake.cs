using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using NUnit.Framework;

namespace Sollenix.Tests.SvcFilter
{
    /// <summary>Answers an interface by method name and records the calls.</summary>
    internal sealed class Fake<T> : RealProxy
    {
        public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        public readonly List<IMethodCallMessage> Calls = new List<IMethodCallMessage>();

        public Fake() : base(typeof(T))
        {
        }

        public T Object => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            lock (Calls)
            {
                Calls.Add(call);
            }
            Answers.TryGetValue(call.MethodName, out var result);
            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }

        public List<IMethodCallMessage> WaitFor(string method, int count)
        {
            for (var i = 0; i < 100; i++)
            {
                lock (Calls)
                {
                    var found = Calls.Where(c => c.MethodName == method).ToList();
                    if (found.Count >= count)
                    {
                        return found;
                    }
                }
                Thread.Sleep(50);
            }
            Assert.Fail(method + " was not called " + count + " times");
            return null;
        }
    }
}

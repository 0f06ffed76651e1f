using System;
using System.Windows.Input;
using NUnit.Framework;
using Sollenix.Command;

namespace Sollenix.Tests.UI
{
    /// <summary>
    /// The buttons and menu items run their actions through delegate commands: a command whose
    /// parameter is not bound yet may run only when it has no can-execute rule, and a bound
    /// parameter goes through the rule to the action.
    /// </summary>
    [TestFixture]
    public class DelegateCommandTests
    {
        [Test]
        public void UnboundValueParameterRunsOnlyWithoutARuleAndBoundOnesGoThroughIt()
        {
            int executed = 0;
            ICommand ruled = new DelegateCommand<int>(value => executed = value, value => value > 0);
            ICommand free = new DelegateCommand<int>(value => executed = value);

            Assert.That(ruled.CanExecute(null), Is.False);
            Assert.That(free.CanExecute(null), Is.True);
            Assert.That(ruled.CanExecute(0), Is.False);
            Assert.That(ruled.CanExecute(5), Is.True);

            ruled.Execute(5);
            Assert.That(executed, Is.EqualTo(5));
            Assert.Throws<ArgumentNullException>(() => new DelegateCommand<int>(null));
        }
    }
}

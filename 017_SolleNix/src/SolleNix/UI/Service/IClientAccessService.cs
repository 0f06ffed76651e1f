/*
 * Password-based access contract: CheckAccess tests a password, SetSuspendedAction stores an
 * action and ResumeSuspendedExecutionContext resumes it.
 */
using System;
using System.ComponentModel;
using Sollenix.Commons.Model.GeneralInterfaces;

namespace Sollenix.UI.Service
{
    public interface IClientAccessService : INotifyPropertyChanged, IDisposable, IStateful
    {
        bool CheckAccess(string password);

        void SetSuspendedAction(Action suspendedAction); 

        void ResumeSuspendedExecutionContext();

        void RequestAccessCheck();
    }
}

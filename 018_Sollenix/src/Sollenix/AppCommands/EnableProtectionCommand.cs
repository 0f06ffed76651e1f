/*
 * Turns protection on by setting IsEnabled to true on the ProtectionStatusUI object held by the
 * protection controller of ServiceController.Instance. It is the mirror of the disabling command:
 * CanExecute is true only when a protection controller exists and protection is currently off.
 * Service connect, service disconnect and status property changes all call RaiseCanExecuteChanged,
 * so bound controls refresh. On connect, a PropertyChanged handler is also attached to the status
 * object current at that time. The helpers cast untyped arguments to the controller and status
 * types they expect.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using Sollenix.UI;
using Sollenix.UI.Controllers;
using Sollenix.UI.Controllers.Interfaces;
using Sollenix.UI.Model;

namespace Sollenix.AppCommands
{
    /// <summary>
    /// Command for enabling protection
    /// </summary>
    public class EnableProtectionCommand : AbstractCommand
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnServiceConnected()
        {
RaiseCanExecuteChanged();
// Each connect attaches a handler to the status object current at that moment, so that later
// IsEnabled changes re-evaluate CanExecute.
AddPropertyChangedHandler(GetProtectionStatus(GetProtectionController(GetServiceController())), new PropertyChangedEventHandler(OnProtectionStatusChanged));
}
[MethodImpl(MethodImplOptions.NoInlining)]
        private void OnServiceDisconnected()
        {
RaiseCanExecuteChanged();
}
[MethodImpl(MethodImplOptions.NoInlining)]
        private void OnProtectionStatusChanged(object e, EventArgs o)
        {
RaiseCanExecuteChanged();
}
[MethodImpl(MethodImplOptions.NoInlining)]
        public override void Execute(object parameter)
        {
// Only the IsEnabled flag on the status object is set; this command performs nothing else.
SetIsEnabled(GetProtectionStatus(GetProtectionController(GetServiceController())), true);
}
[MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanExecute(object parameter)
        {
// With no protection controller the check stops at the null test and returns false; otherwise the
// command is available only while IsEnabled is false.
return GetProtectionController(GetServiceController()) != null && !GetIsEnabled(GetProtectionStatus(GetProtectionController(GetServiceController())));
}
internal static object GetMetadata3(object e, Type o)
{
return ((DependencyProperty)e).GetMetadata(o);
}
internal static object GetDefaultValue(object e)
{
return ((PropertyMetadata)e).DefaultValue;
}
internal static object GetServiceController()
{
return ServiceController.Instance;
}
internal static void AddConnectedHandler(object e, object o)
{
((ServiceController)e).Connected += (Action)o;
}
internal static void AddDisconnectedHandler(object e, object o)
{
((ServiceController)e).Disconnected += (Action)o;
}
internal static object GetProtectionController(object e)
{
return ((ServiceController)e).ProtectionController;
}
internal static object GetProtectionStatus(object e)
{
return ((IProtectionController)e).ProtectionStatus;
}
internal static void AddPropertyChangedHandler(object e, object o)
{
((AbstractNotifyPropertyChanged)e).PropertyChanged += (PropertyChangedEventHandler)o;
}
internal static void SetIsEnabled(object e, bool o)
{
((ProtectionStatusUI)e).IsEnabled = o;
}
internal static bool GetIsEnabled(object e)
{
return ((ProtectionStatusUI)e).IsEnabled;
}
}
}

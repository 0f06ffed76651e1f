// Stand-in for the traffic-inspection gateway's plug-in SDK (TIPlugin): the gateway is a host program and is not
// rebuilt. Only the members the plug-in (013) uses; the gateway's part is played by whoever calls the public
// entry points below (a test or the gateway example). Compiled into the plug-in's project because the SDK's
// signatures use the gateway type library that the plug-in declares itself (013 TrafInsp/InterfaceWrappers.cs).
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using TrafInsp;

namespace TIPlugin
{
    public abstract class TIServicePlugin
    {
        public enum EventType { Information, Warning, Error }

        protected Guid adminGUID;
        protected string adminFileName;

        public string PluginPath { get; protected set; }
        public ITIService Service { get; private set; }

        protected void InitializeBase(TIServicePlugin plugin) { }

        protected void GetPluginAssemblyInfo(Assembly assembly) { }

        protected void InitializeService(TIServicePlugin plugin, ITIService service, string pluginPath)
        {
            Service = service;
            PluginPath = pluginPath;
        }

        public virtual void LogMessage(string message, EventType type, int code = 0)
        {
            Trace.WriteLine(type + ": " + message);
        }

        public virtual string PluginName() { return GetType().Name; }
        public virtual string PluginGUID() { return GetType().GUID.ToString("B"); }
        public virtual int PluginID() { return 0; }
        public virtual bool Init(ITIService aService, string pluginPath) { InitializeService(this, aService, pluginPath); return true; }
        public virtual void Stop() { }
        public virtual void Tick() { }
        public virtual void Save(bool force, string savePath, object callback) { }
        public virtual void GetXMLInfo(TXMLReqTypes request, object node) { }
        public virtual bool IsDisabled() { return false; }
        public virtual bool IsWorkState() { return !IsDisabled(); }
        public virtual void Notification(int notifType, int list, string obj, object param) { }
        public virtual bool CanDelete(int list, string obj) { return true; }
        public int Order { get; set; }
        public virtual void NetworkNotif() { }
        public virtual object GetPluginAPI() { return null; }
        public virtual void StopPrepare() { }

        protected virtual XMLConfig GetConfigList(APIListType listId) { return null; }
    }
}

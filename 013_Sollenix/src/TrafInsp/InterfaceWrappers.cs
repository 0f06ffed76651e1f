/*
 * COM interop declarations for plugins hosted by TrafInsp: enums with fixed numeric codes and
 * [ComImport] interfaces whose GUIDs and DispIds must match the host's type library.
 * [TypeIdentifier] marks every type for CLR type equivalence, so an interface or enum here counts
 * as the same type as one with the same GUID or scope and name in another assembly. The types
 * connect through ITIPlugIn: its Init receives an ITIService, whose CreateAPIIntf returns an
 * untyped object, and GetXMLInfo takes a TXMLReqTypes value. Changing a GUID, DispId, member order
 * or enum value breaks that match.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace TrafInsp
{
    // APIListType: APIListType
    [TypeIdentifier("3786fcca-9365-4e47-8af5-565c5d0a3fbd", "TrafInsp.APIListType")]
    [Guid("748D284A-127D-46A9-8670-CBD123329815")]
    public enum APIListType
    {
        /// <summary>
        /// Every code is written out, so it keeps its number even if entries are reordered. Zero is
        /// itUnknown, which is also the value of an uninitialized field of this type.
        /// </summary>
        itUnknown = 0x0,
        itIPInterface = 0x1,
        itUserGroup = 0x2,
        itUser = 0x3,
        itUserFilter = 0x4,
        itFw = 0x5,
        itExtCont = 0x6,
        itExtInfo = 0x7,
        itContentGroup = 0x8,
        itCacheRule = 0x9,
        itSMTPServerConfig = 0xa,
        itSMTPServRule = 0xb,
        itWWWServConfig = 0xc,
        itWWWServRedirect = 0xd,
        itNSUserPol = 0xe,
        itAdminList = 0xf,
        itAdminGroup = 0x10,
        itUserFilterSet = 0x11,
        itMainConfig = 0x12,
        itUserConfig = 0x13,
        itProxyConfig = 0x14,
        itIPNetDesc = 0x15,
        itURLDesc = 0x16,
        itProxyRoute = 0x17,
        itPlugins = 0x18,
        itModules = 0x19,
        itProblems = 0x1a,
        itIntNetRule = 0x1b,
        itTariffDesc = 0x1c,
        itMaintenance = 0x1d,
        itAccGroup = 0x1e,
        itExtAllCounter = 0x1f,
        itScriptDef = 0x20,
        itScriptQueue = 0x21,
        itDeviceDef = 0x22,
        itMappingRule = 0x23,
        itAdvAttr = 0x24,
        itIPProtoTemplate = 0x25,
        itSMTPSendConfig = 0x26,
        itDevice = 0x27,
        itVLANPool = 0x28,
        itContentRatingType = 0x29,
        itRSSConfig = 0x2a,
        itPortMapping = 0x2b,
        itIPRouteConfig = 0x2c,
        itU32RulesTemplate = 0x2d,
        itUserBlockedNetStat = 0x2e,
        itUnauthorizedIPList = 0x2f,
        itProhibitedContentList = 0x30,
        itDataBaseList = 0x31,
        itProblemStorage = 0x32,
        itIPProtoPorts = 0x33,
        itTariffOptions = 0x34,
        itIPProtocolList = 0x35,
        itServerList = 0x36,
        itEnterpriseConfig = 0x37,
        itSMSVerifyConfig = 0x38,
        itReportConfig = 0x39,
        itReportScheduleList = 0x3a,
        itL7ProtocolList = 0x3b,
        itSMSGateList = 0x3c,
        itL7Config = 0x3d,
        itMITMConfig = 0x3e,
        itMimeType = 0x3f,
        itProxyAnalyze = 0x40,
        itCountriesList = 0x41,
        itIdsIpsConfig = 0x42,
        itIdsIpsRules = 0x43,
        itVouchers = 0x44,
        itAccessTime = 0x45,

    }

    // ConfigAttrLevelType: ConfigAttrLevelType
    [TypeIdentifier("3786fcca-9365-4e47-8af5-565c5d0a3fbd", "TrafInsp.ConfigAttrLevelType")]
    [Guid("EA2D8A13-BC2C-4D4A-A77A-29B09DE248E7")]
    public enum ConfigAttrLevelType
    {
        /// <summary>
        /// The levels are explicit integers from 0 to 7, and the host compares them as numbers.
        /// </summary>
        conf_AttrLevelNormal = 0x0,
        conf_AttrLevelForSave = 0x1,
        conf_AttrLevelCaption = 0x2,
        conf_AttrLevelRootOnly = 0x3,
        conf_AttrLevelWORoot = 0x4,
        conf_AttrLevelDetail = 0x5,
        conf_AttrLevelPreview = 0x6,
        conf_AttrLevelState = 0x7,
    }

    // ConfigRequestType: ConfigRequestType
    [TypeIdentifier("3786fcca-9365-4e47-8af5-565c5d0a3fbd", "TrafInsp.ConfigRequestType")]
    [Guid("4003E382-1A0C-430B-B81D-B3C550C6895D")]
    public enum ConfigRequestType
    {
        /// <summary>
        /// confReserved1 to confReserved4 fill codes 0xc to 0xf, so the codes stay a gapless run up
        /// to 0x4d.
        /// </summary>
        confAuthAdmin = 0x0,
        confServerInfo = 0x1,
        confServerLog = 0x2,
        confServerConfig = 0x3,
        confServerState = 0x4,
        confIntfList = 0x5,
        confLic = 0x6,
        confLicPE = 0x7,
        confLogonData = 0x8,
        confEnumWinDomain = 0x9,
        confEnumWinGroup = 0xa,
        confEnumWinLocGroup = 0xb,
        confReserved1 = 0xc,
        confReserved2 = 0xd,
        confReserved3 = 0xe,
        confReserved4 = 0xf,
        confNetReconfigure = 0x10,
        confMainConfig = 0x11,
        confIntFilterApply = 0x12,
        confExtFilterApply = 0x13,
        confProxyConfig = 0x14,
        confProxySessList = 0x15,
        confSessList = 0x16,
        confDiagRouteTable = 0x17,
        confDiagIPConfig = 0x18,
        confMsiInfo = 0x19,
        confSocketsState = 0x1a,
        confSupportRep = 0x1b,
        confSMTPSend = 0x1c,
        confSMTPMess = 0x1d,
        confRouteClearUser = 0x1e,
        confRouteClearGroup = 0x1f,
        confRouteClearAll = 0x20,
        confSMTPServConfig = 0x21,
        confSMTPServSessList = 0x22,
        confProxyKillUser = 0x23,
        confSMTPServKillClient = 0x24,
        confPlugInGetFile = 0x25,
        confGetWWWDefPages = 0x26,
        confWWWSessList = 0x27,
        confWWWSessKill = 0x28,
        confWWWServReload = 0x29,
        confCertList = 0x2a,
        confCertReload = 0x2b,
        confSSLServReload = 0x2c,
        confUserConfig = 0x2d,
        confWhoisClearCash = 0x2e,
        confTerminateExtThreads = 0x2f,
        confTerminateIntThreads = 0x30,
        confExecShedulerTask = 0x31,
        confCancelShedulerTask = 0x32,
        confGetADOConn = 0x33,
        confResetDefServerConfig = 0x34,
        confResetDefIntFw = 0x35,
        confResetDefExtFw = 0x36,
        confResetDefF1 = 0x37,
        confGetDefScriptDir = 0x38,
        congGetTaskRunDetail = 0x39,
        confSMTPPushQueue = 0x3a,
        confSMTPClearQueue = 0x3b,
        confSMTPQueueCount = 0x3c,
        confRASEntries = 0x3d,
        confRRASDialIntf = 0x3e,
        confUpdate = 0x3f,
        confIPRouteConfig = 0x40,
        confDashBoard = 0x41,
        confGetDataFileDir = 0x42,
        confGetDataBasesDir = 0x43,
        confProblemStorage = 0x44,
        confEnterpriseConfig = 0x45,
        confSMSVerifyConfig = 0x46,
        confSendSMSMessage = 0x47,
        confReportConfig = 0x48,
        confHotSpotUsers = 0x49,
        confL7Config = 0x4a,
        confMITMConfig = 0x4b,
        confCheckFiles = 0x4c,
        confIdsIpsConfig = 0x4d,
    }

    // IHTTPResponse: IHTTPResponse
    [TypeIdentifier]
    [Guid("BA227F5E-4599-4429-B9B5-FB068CB89F82")]
    [ComImport]
    public interface IHTTPResponse : IHTTPMessage
    {
        /// <summary>
        /// BSTR marshaling on both the argument and the return value means the runtime allocates
        /// and frees the COM strings.
        /// </summary>
        [DispId(220)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string HeaderGetValueByName([In, MarshalAs(UnmanagedType.BStr)] string HeaderName);
        /// <summary>
        /// This property is read-only: it declares only a getter, on DispId 301.
        /// </summary>
        int StatusCode { [DispId(301)]get; }
    }

    // IPackageBuilder: IPackageBuilder
    [TypeIdentifier]
    [Guid("19E21619-A056-438A-8139-649896903DAD")]
    [ComImport]
    public interface IPackageBuilder
    {
        /// <summary>
        /// This member takes no arguments and returns nothing, so any failure can only come back as
        /// a COM error, which surfaces as an exception.
        /// </summary>
        [DispId(214)]
        void ApplyConfigNotOverwrite();
    }

    // IPluginDataBuffer: IPluginDataBuffer
    [TypeIdentifier]
    [Guid("8DC2E72A-1EA3-43B5-9E87-9B7DED4E979B")]
    [ComImport]
    public interface IPluginDataBuffer
    {
        /// <summary>
        /// The getter and setter share DispId 201. A byte[] in a COM interface crosses as a
        /// SAFEARRAY by default, and [param: In] marshals the setter's array into the call only.
        /// </summary>
        byte[] AsSafeArray { [DispId(201)] get; [DispId(201)] [param: In] set; }
    }

    // IProxySess: IProxySess
    [TypeIdentifier]
    [Guid("5D6CB674-2195-40E9-94E3-012AB2F6BF97")]
    [ComImport]
    public interface IProxySess : IUserDefs
    {
        /// <summary>
        /// The property returns System.Guid rather than a string, so callers get a struct copy and
        /// no parsing is needed.
        /// </summary>
        System.Guid UserGUID { [DispId(300)]get; }
        int FilterLevel { [DispId(201)]get; }
        /// <summary>
        /// RatingAdd takes the GUID by value as input only, and no result comes back.
        /// </summary>
        [DispId(304)]
        void RatingAdd([In] System.Guid RatingGUID);
    }
    /// <summary>
    /// The plugin contract uses DispIds 1000 to 1022, with gaps, and StopPrepare uses 201. Each id
    /// must match the host's type library.
    /// </summary>
    [TypeIdentifier]
    [Guid("6F5B58D2-B51A-44E8-B001-C928957B0B03")]
    [ComImport]
    public interface ITIPlugIn
    {
        [DispId(1000)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string PluginName();
        [DispId(1001)]
        int PluginID();
        /// <summary>
        /// The host service comes in as a COM interface pointer and the path as a BSTR. The bool
        /// result reports whether initialization succeeded.
        /// </summary>
        [DispId(1002)]
        bool Init([In, MarshalAs(UnmanagedType.Interface)] ITIService AService, [In, MarshalAs(UnmanagedType.BStr)] string PluginPath);
        [DispId(1005)]
        void Stop();
        [DispId(1006)]
        void Tick();
        /// <summary>
        /// Callback is passed as a bare IUnknown, so the plugin must cast it to whatever interface
        /// it expects.
        /// </summary>
        [DispId(1007)]
        void Save([In] bool Force, [In, MarshalAs(UnmanagedType.BStr)] string SavePath, [In, MarshalAs(UnmanagedType.IUnknown)] object Callback);
        /// <summary>
        /// The Request value selects which XML is asked for, and Node is an untyped IUnknown.
        /// </summary>
        [DispId(1008)]
        void GetXMLInfo([In] TXMLReqTypes Request, [In, MarshalAs(UnmanagedType.IUnknown)] object Node);
        [DispId(1010)]
        bool IsDisabled();
        [DispId(1011)]
        bool IsWorkState();
        /// <summary>
        /// UnmanagedType.Struct on an object parameter marshals Param as a VARIANT, so its runtime
        /// type varies with the notification.
        /// </summary>
        [DispId(1012)]
        void Notification([In] int NotifType, [In] int List, [In, MarshalAs(UnmanagedType.BStr)] string Obj, [In, MarshalAs(UnmanagedType.Struct)] object Param);
        [DispId(1013)]
        bool CanDelete([In] int List, [In, MarshalAs(UnmanagedType.BStr)] string Obj);
        [DispId(1014)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string PluginGUID();
        /// <summary>
        /// Both accessors use DispId 1020, and the setter's value is input only.
        /// </summary>
        int Order { [DispId(1020)]get; [DispId(1020)] [param: In] set; }
        [DispId(1021)]
        void NetworkNotif();
        /// <summary>
        /// The API object is returned as IDispatch, so callers can bind to it late by name.
        /// </summary>
        [DispId(1022)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetPluginAPI();
        /// <summary>
        /// This is the only ITIPlugIn member outside the 1000 range; it is numbered 201.
        /// </summary>
        [DispId(201)]
        void StopPrepare();

    }
    [TypeIdentifier]
    [Guid("E0461813-454F-447E-ADCB-ADFC8E12B038")]
    [ComImport]
    public interface ITIService
    {
        /// <summary>
        /// The result is typed only as an IUnknown object, so the caller must cast it to the API
        /// interface it needs.
        /// </summary>
        [DispId(57)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object CreateAPIIntf();
    }

    // TXMLReqTypes: TXMLReqTypes
    [TypeIdentifier("3786fcca-9365-4e47-8af5-565c5d0a3fbd", "TrafInsp.TXMLReqTypes")]
    [Guid("E902056E-8C0E-422F-896C-1D60DE7B011D")]
    public enum TXMLReqTypes
    {
        /// <summary>
        /// These values are what GetXMLInfo receives as its Request.
        /// </summary>
        XMLReq_Main = 0x0,
        XMLReq_SuppReport = 0x1,
        XMLReq_PortalMenu = 0x2,
    }
}

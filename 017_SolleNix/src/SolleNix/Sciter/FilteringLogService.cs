/*
 * Lets the UI open the filtering log window through the client UI windows service, which is
 * resolved once from the service locator when the object is built. OpenFilteringLog passes
 * ShowFilteringLog as a method group to OperationHelper.Run and returns the OperationResult it
 * produces.
 */
using SolleNix.Sciter.Types;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.Service;
using Sollenix.UI.Utils;

namespace SolleNix.Sciter
{
    public class FilteringLogService: IFilteringLogService
    {
        private IClientUiWindowsService m_ClientUiWindowsService;

        private void ResolveServices()
        {
            m_ClientUiWindowsService = ClientServiceLocator.IoC.Resolve<IClientUiWindowsService>();
        }

        public FilteringLogService()
        {
            ResolveServices();
        }

        public OperationResult OpenFilteringLog(EmptyValue obj)
        {
            return OperationHelper.Run(m_ClientUiWindowsService.ShowFilteringLog);
        }

        public OperationResult ExportLogs(StringValue path)
        {
            return  OperationHelper.Run(() => ExportLogsInner(path.Value));
        }

        private void ExportLogsInner(string path)
        {

        }

        public OperationResult ImportLogs(StringValue path)
        {
            return new OperationResult { ErrorCode = ErrorCode.Ok };
        }
    }
}

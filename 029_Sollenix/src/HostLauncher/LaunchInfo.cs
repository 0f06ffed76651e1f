/*
 * Holds the executable file name, argument string and environment variable array for a process
 * launch, with plain get/set pairs and no checks.
 */
namespace HostLauncher
{
    internal class LaunchInfo
    {
        private string _fileName;

        private string _arguments;

        private string[] _environmentVariables;

        public string GetFileName()
        {
            return _fileName;
        }

        public void SetFileName(string fileName)
        {
            _fileName = fileName;
        }

        public string GetArguments()
        {
            return _arguments;
        }

        public void SetArguments(string arguments)
        {
            _arguments = arguments;
        }

        public string[] GetEnvironmentVariables()
        {
            return _environmentVariables;
        }

        public void SetEnvironmentVariables(string[] environmentVariables)
        {
            // The array reference is stored as given, so the caller's later changes to it show
            // through GetEnvironmentVariables.
            _environmentVariables = environmentVariables;
        }
    }
}

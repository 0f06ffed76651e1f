/*
 * Holds four boolean flags in a value type and renders them as labelled text. Each flag is read by
 * a parameterless method and set by a one-argument overload of the same name.
 */
namespace Sollenix.CoreApi.ProcessNetwork
{
    /// <summary>
    /// As a struct, it is copied on assignment, so calling a setter on a copy leaves the original
    /// unchanged. A default instance has all four flags false.
    /// </summary>
    internal struct StatusFlags
    {
        // ReSharper disable once UnusedMember.Global
        private bool m_FirstFlag;
        public bool FirstFlag() { return m_FirstFlag; }
        public void FirstFlag(bool value) { m_FirstFlag = value; }
        // ReSharper disable once UnusedMember.Global
        private bool m_SecondFlag;
        public bool SecondFlag() { return m_SecondFlag; }
        public void SecondFlag(bool value) { m_SecondFlag = value; }
        // ReSharper disable once UnusedMember.Global
        private bool m_ThirdFlag;
        public bool ThirdFlag() { return m_ThirdFlag; }
        public void ThirdFlag(bool value) { m_ThirdFlag = value; }
        private bool m_FourthFlag;
        public bool FourthFlag() { return m_FourthFlag; }
        public void FourthFlag(bool value) { m_FourthFlag = value; }

        public override string ToString()
        {
            // Entries are appended back to back with no separator between them.
            var sb = new System.Text.StringBuilder();
            sb.Append(string.Format("BeginTransitionPortWaitingTimeout: {0}", this.FirstFlag()));
            sb.Append(string.Format("BeginOngoToSamePorts: {0}", this.SecondFlag()));
            sb.Append(string.Format("DnsProxyDisable: {0}", this.ThirdFlag()));
            sb.Append(string.Format("DnsProxyCoreException: {0}", this.FourthFlag()));
            return sb.ToString();
        }
    }
}

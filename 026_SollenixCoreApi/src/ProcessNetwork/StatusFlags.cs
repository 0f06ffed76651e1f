namespace Sollenix.CoreApi.ProcessNetwork
{
    /// <summary>
    /// Four flags printed under their own labels by ToString.
    /// </summary>
    internal struct StatusFlags
    {
        // ReSharper disable once UnusedMember.Global
        public bool FirstFlag { get; set; }
        // ReSharper disable once UnusedMember.Global
        public bool SecondFlag { get; set; }
        // ReSharper disable once UnusedMember.Global
        public bool ThirdFlag { get; set; }
        public bool FourthFlag { get; set; }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            // The parts are appended with no separator, so the output reads as one unbroken line.
            sb.Append(string.Format("BeginTransitionPortWaitingTimeout: {0}", this.FirstFlag));
            sb.Append(string.Format("BeginOngoToSamePorts: {0}", this.SecondFlag));
            sb.Append(string.Format("DnsProxyDisable: {0}", this.ThirdFlag));
            sb.Append(string.Format("DnsProxyCoreException: {0}", this.FourthFlag));
            return sb.ToString();
        }
    }
}

namespace Sollenix.Service.Settings;

/// <summary>
/// Object to store userscripts configuration defaults
/// </summary>
public class UserscriptConfiguration
{
    /// <summary>
    /// Stores the version of the extension protocol with the browser extension
    /// The response requires to know the protocol, because it can change from version to version
    /// </summary>
    public string ProtocolVersion { get; set; }
    
    /// <summary>
    /// Userscript name
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// StringURL to download userscript
    /// </summary>
    public string DownloadUrl { get; set; }
    
    /// <summary>
    /// Userscript content string
    /// </summary>
    public string Content { get; set; }

    /// <summary>
    /// List of <see cref="UserscriptRequiresItem"/>
    /// </summary>
    public List<Global.Model.Userscripts.UserscriptRequiresItem> Requires { get; set; }

    /// <summary>
    /// List of <see cref="UserscriptResourceItem"/>
    /// </summary>
    public List<Global.Model.Userscripts.UserscriptResourceItem> Resources { get; set; }

    /// <summary>
    /// Dictionary containing GreaseMonkey properties, default values for UserJS Script 
    /// See: https://wiki.greasespot.net/Metadata_Block
    /// </summary>
    public Dictionary<string, string> GmProperties { get; set; }
}

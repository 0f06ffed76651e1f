using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sollenix.Domain.Userscripts
{
  /// <summary>
  /// Stored as an XML column inside the userscripts row and also marked Serializable, so it must
  /// stay serializable by both mechanisms.
  /// </summary>
  [DataContract]
  [Serializable]
  public class UserscriptMeta
  {
    /// <summary>Gets or sets Name field</summary>
    [DataMember]
    public string Name { get; set; }

    /// <summary>Gets or sets Description field</summary>
    [DataMember]
    public string Description { get; set; }

    /// <summary>Gets or sets Content field</summary>
    [DataMember]
    public string Content { get; set; }

    /// <summary>Gets or sets Version field</summary>
    [DataMember]
    public string Version { get; set; }

    /// <summary>Gets or sets IsPermanent field</summary>
    [DataMember]
    public bool IsPermanent { get; set; }

    /// <summary>Gets or sets Namespace field</summary>
    [DataMember]
    public string Namespace { get; set; }

    /// <summary>Gets or sets RunAt field</summary>
    [DataMember]
    public string RunAt { get; set; }

    /// <summary>Gets or sets UpdateUrl field</summary>
    [DataMember]
    public string UpdateUrl { get; set; }

    /// <summary>Gets or sets DownloadUrl field</summary>
    [DataMember]
    public string DownloadUrl { get; set; }

    /// <summary>Gets or sets Match field</summary>
    [DataMember]
    public List<string> Match { get; set; }

    /// <summary>Gets or sets Include field</summary>
    [DataMember]
    public List<string> Include { get; set; }

    /// <summary>Gets or sets Exclude field</summary>
    [DataMember]
    public List<string> Exclude { get; set; }

    /// <summary>Gets or sets Grant field</summary>
    [DataMember]
    public List<string> Grant { get; set; }

    /// <summary>Gets or sets Require field</summary>
    [DataMember]
    public List<UserscriptRequiresItem> Require { get; set; }

    /// <summary>Gets or sets Resource field</summary>
    [DataMember]
    public List<UserscriptResourceItem> Resource { get; set; }

    /// <summary>Initializes a new instance of the UserscriptMeta class.</summary>
    public UserscriptMeta()
    {
      // Version defaults to "0" rather than null so it always has a printable value until real
      // metadata sets it.
      this.Version = "0";
      // Collections start empty; data contract deserialization does not run this constructor, so
      // lists read back from XML may still be null when absent.
      this.Match = new List<string>();
      this.Include = new List<string>();
      this.Exclude = new List<string>();
      this.Grant = new List<string>();
      this.Require = new List<UserscriptRequiresItem>();
      this.Resource = new List<UserscriptResourceItem>();
    }
  }
}

using System;
using System.Collections.Generic;

namespace Sollenix.Domain.Userscripts
{
  /// <summary>
  /// Userscript resources object
  /// </summary>
  [Serializable]
  public class UserscriptResources
  {
    /// <summary>Gets or sets Require field</summary>
    public List<UserscriptRequiresItem> Require { get; set; }

    /// <summary>Gets or sets Resource field</summary>
    public List<UserscriptResourceItem> Resource { get; set; }

    /// <summary>Initializes a new instance of the UserscriptResources class.</summary>
    public UserscriptResources()
    {
      // Both lists start empty, so callers can add items without first checking for null.
      this.Require = new List<UserscriptRequiresItem>();
      this.Resource = new List<UserscriptResourceItem>();
    }
  }
}

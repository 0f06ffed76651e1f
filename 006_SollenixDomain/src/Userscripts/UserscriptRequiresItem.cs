using System;
using System.Runtime.Serialization;

namespace Sollenix.Domain.Userscripts
{
  /// <summary>Userscript require item object</summary>
  [DataContract]
  [Serializable]
  public class UserscriptRequiresItem
  {
    /// <summary>Gets or sets RequiresUrl field</summary>
    [DataMember]
    public string RequiresUrl { get; set; }

    /// <summary>Gets or sets RequiresContent field</summary>
    [DataMember]
    public string RequiresContent { get; set; }

    /// <summary>
    /// Parameterless constructor is kept so serializers and other code can create an empty item and
    /// set its properties afterwards.
    /// </summary>
    public UserscriptRequiresItem()
    {
    }
  }
}

/*
 * Holds proxy connection settings as a data contract and gives them a shallow clone and a log
 * string. The log string prints the type name, then indented JSON of the settings without the
 * password and the proxy type.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using SolleNix.Utils.Json;
using Newtonsoft.Json;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Global.Model.Settings
{
  [DataContract]
  public class ProxySettings : ICloneable
  {
    [DataMember]
    public ProxySettingsType ProxySettingsType { get; set; }

    [DataMember]
    public string ProxyHost { get; set; }

    [DataMember]
    public int ProxyPort { get; set; }

    [DataMember]
    public string ProxyUser { get; set; }

    [DataMember]
    public string ProxyPassword { get; set; }

    [DataMember]
    public Sollenix.Service.Models.ProxyType ProxyType { get; set; }

    /// <summary>
    /// Plain-text proxy settings per platform; NetworkSettings leaves them out of its printed forms.
    /// </summary>
    public string PlainSettingsWindows { get; set; }

    public string PlainSettingsOsx { get; set; }

    public override string ToString()
    {
      var resolver = new IgnorableSerializerContractResolver();
      // The members are named with nameof, so renaming either property keeps this ignore list in
      // step.
      resolver.Ignore(GetType(), nameof(ProxyPassword), nameof(ProxyType));
      var settings = new JsonSerializerSettings
      {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        ContractResolver = resolver
      };
      
      var sb = new StringBuilder();

      sb.Append(GetType().Name);
      sb.Append(": ");

      var json = this.Serialize(Formatting.Indented, settings);
      sb.Append(json);

      return sb.ToString();
    }

    public object Clone()
    {
      // Shallow copy. The string members are immutable, so sharing them with the source is
      // harmless.
      return MemberwiseClone();
    }
  }
}

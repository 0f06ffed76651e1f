/*
 * Carries a UserscriptMeta object in a private field, which is serialized directly, while the
 * property only reads and writes that field.
 */
using System.Runtime.Serialization;
using Sollenix.Global.Model.Userscripts;

namespace Sollenix.Ipc.Events
{
    [DataContract]
    public class ServiceUserscriptsDetectedMessage : ServiceMessage
    {
        [DataMember]
        private UserscriptMeta m_UserscriptMeta;

        public UserscriptMeta UserscriptMeta
        {
            get { return m_UserscriptMeta; }
            set { m_UserscriptMeta = value; }
        }
    }
}

/*
 * Pairs an item of reference type with its entity update status for data-contract serialization.
 */
using System.Runtime.Serialization;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.Models.Model.Update
{
    [DataContract]
    public class UpdateResult<T>
        where T : class
    {
        /// <summary>
        /// Leaves ResultItem null, and because its setter is private, code outside the class cannot
        /// fill it in afterwards.
        /// </summary>
        public UpdateResult()
        {

        }

        public UpdateResult(T resultItem, EntityUpdateStatus entityUpdateStatus)
        {
            ResultItem = resultItem;
            EntityUpdateStatus = entityUpdateStatus;
        }

        [DataMember]
        public T ResultItem { get; private set; }

        [DataMember]
        public EntityUpdateStatus EntityUpdateStatus { get; set; }
    }
}

/*
 * Marks a class as a mapped table and adds nothing to its base attribute.
 */
using System;

namespace Sollenix.Commons.Orm
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : SolleNix.Utils.Orm.TableAttribute
    {
        public TableAttribute()
        {
        }
    }
}

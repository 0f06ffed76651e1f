/*
 * Class-only attribute naming the database table for a mapped type, as used on PreferenceEntry.
 */
namespace SolleNix.Utils.Orm
{
    using System;
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public TableAttribute()
        {
        }
        public string TableName { get; set; }
    }
}

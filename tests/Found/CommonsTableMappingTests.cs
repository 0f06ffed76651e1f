using NUnit.Framework;
using Sollenix.Commons.Orm;
using ValbeTor.TrafInsp.Domain.Model;

namespace Sollenix.Tests.Found
{
    /// <summary>
    /// The commons ORM's table mapping reads the commons attributes (which derive from the utils ORM's) of a
    /// mapped class: its table name, every column and a key made of several columns.
    /// </summary>
    [TestFixture]
    public class CommonsTableMappingTests
    {
        [Test]
        public void Mapping_OfTheGatewayRule_HasItsTableColumnsAndCompositeKey()
        {
            var mapping = new TableMapping(typeof(FilterListRule));

            Assert.AreEqual("filter_rules", mapping.TableName);
            CollectionAssert.AreEqual(new[] { "filter_id", "rule_id", "rule_text", "enabled" }, System.Linq.Enumerable.Select(mapping.ColumnMappings, c => c.ColumnName));
            Assert.IsTrue(mapping.IsCompositePrimaryKey);
            Assert.Throws<MappingException>(() => new TableMapping(typeof(CommonsTableMappingTests)));
        }
    }
}

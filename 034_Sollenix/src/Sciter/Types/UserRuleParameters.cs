/*
 * Declares an empty parameter class tagged with a mapping attribute.
 */
namespace SolleNix.Sciter.Types {
  [Sollenix.Commons.Mapping.CreatesMappingFor(typeof(UserRuleParameters))]
  public class UserRuleParameters {
  }
}

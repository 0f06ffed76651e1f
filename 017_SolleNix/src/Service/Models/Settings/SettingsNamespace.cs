// The namespace that IClientSettingsService (017) and ControlEventRelay (018) import. No file of
// the first commit names a type in it, so it is declared here without members: a using of it then
// compiles in this project (018 takes 017), and the settings types those files name stay where
// their implementations take them from.
namespace Sollenix.Service.Models.Settings
{
}

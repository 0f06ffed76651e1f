using System;
using System.Collections.Generic;
using Sollenix.Db.Properties;

namespace Sollenix.Db
{
    public enum DatabaseType { MainDatabase }; 

    public static class DbSchemaInformation
    {
        /// <summary>
        /// When this value is raised, a matching step ending at the new version must be appended to
        /// UPDATE_SCRIPTS.
        /// </summary>
        private static readonly Dictionary<DatabaseType, string> LAST_VERSION = new Dictionary<DatabaseType, string>{
            {DatabaseType.MainDatabase, "0.111"}
        };
        private static readonly Dictionary<DatabaseType, string> CREATION_SCRIPT = new Dictionary<DatabaseType, string>{
            {DatabaseType.MainDatabase, Resources.schema},
        };
        /// <summary>
        /// Each entry's Version must read "from=&gt;to" with the same version strings the scripts
        /// store. The list must stay in ascending order and end at the LAST_VERSION value, or
        /// chaining breaks.
        /// </summary>
        private static readonly Dictionary<DatabaseType, List<Update>> UPDATE_SCRIPTS = new Dictionary<DatabaseType, List<Update>>{
            {DatabaseType.MainDatabase, new List<Update>{
                new Update{ Version="0.84=>0.85", Script=Resources.update_0_84_0_85 },
                new Update{ Version="0.85=>0.86", Script=Resources.update_0_85_0_86 },
                new Update{ Version="0.86=>0.87", Script=Resources.update_0_86_0_87 },
                new Update{ Version="0.87=>0.88", Script=Resources.update_0_87_0_88 },
                new Update{ Version="0.88=>0.89", Script=Resources.update_0_88_0_89 },
                new Update{ Version="0.89=>0.90", Script=Resources.update_0_89_0_90 },
                new Update{ Version="0.90=>0.91", Script=Resources.update_0_90_0_91 },
                new Update{ Version="0.91=>0.92", Script=Resources.update_0_91_0_92 },
                new Update{ Version="0.92=>0.93", Script=Resources.update_0_92_0_93 },
                new Update{ Version="0.93=>0.94", Script=Resources.update_0_93_0_94 },
                new Update{ Version="0.94=>0.95", Script=Resources.update_0_94_0_95 },
                new Update{ Version="0.95=>0.96", Script=Resources.update_0_95_0_96 },
                new Update{ Version="0.96=>0.97", Script=Resources.update_0_96_0_97 },
                new Update{ Version="0.97=>0.98", Script=Resources.update_0_97_0_98 },
                new Update{ Version="0.98=>0.99", Script=Resources.update_0_98_0_99 },
                new Update{ Version="0.99=>0.100", Script=Resources.update_0_99_0_100 },
                new Update{ Version="0.100=>0.101", Script=Resources.update_0_100_0_101 },
                new Update{ Version="0.101=>0.102", Script=Resources.update_0_101_0_102 },
                new Update{ Version="0.102=>0.103", Script=Resources.update_0_102_0_103 },
                new Update{ Version="0.103=>0.104", Script=Resources.update_0_103_0_104 },
                new Update{ Version="0.104=>0.105", Script=Resources.update_0_104_0_105 },
                new Update{ Version="0.105=>0.106", Script=Resources.update_0_105_0_106 },
                new Update{ Version="0.106=>0.107", Script=Resources.update_0_106_0_107 },
                new Update{ Version="0.107=>0.108", Script=Resources.update_0_107_0_108 },
                new Update{ Version="0.108=>0.109", Script=Resources.update_0_108_0_109 },
                new Update{ Version="0.109=>0.110", Script=Resources.update_0_109_0_110 },
                new Update{ Version="0.110=>0.111", Script=Resources.update_0_110_0_111 },
            }}
        };

        /// <summary>
        /// Базовая "внутренняя версия" 
        /// 
        /// ВНИМАНИЕ!!! ПРИ РЕДАКТИРОВАНИИ ЭТОГО ЗНАЧЕНИЯ ОБЯЗАТЕЛЬНО!!! обновляйте App's версию файла базы (будет работать, но могут быть проблемы)
        /// </summary>
        private const string MAIN_BASE_SCHEMA_VERSION = "0.111";

        /// <summary>
        /// Формат префикса версии, с которой начинается обновление
        /// </summary>
        private const string FROM_VERSION_SEARCH_FORMAT = "{0}=>";

        /// <summary>
        /// Формат префикса версии, с которой заканчивается обновление
        /// </summary>
        private const string TO_VERSION_SEARCH_FORMAT = "=>{0}";

        /// <summary>
        /// Получение текста команды для создания таблиц БД из ресурсов
        /// </summary>
        /// <returns>Текст команды или null если неизвестный тип базы или версия</returns>
        public static string GetCreateScript(DatabaseType type)
        {
            // This returns null for an unknown type.
            if (!CREATION_SCRIPT.ContainsKey(type))
            {
                return null;
            }

            return CREATION_SCRIPT[type];
        }

        /// <summary>
        /// Получение последней версии схемы БД
        /// </summary>
        public static string GetLastVersion(DatabaseType type)
        {
            // The returned value is compared with the stored schema_version by plain string
            // equality, so it must match the text the scripts write exactly.
            if (!LAST_VERSION.ContainsKey(type))
            {
                return null;
            }

            return LAST_VERSION[type];
        }

        /// <summary>
        /// Получает текст обновления версии БД
        /// 
        /// Если известен скрипт обновления с одной версии до другой - возвращает его
        /// иначе пытается пересобрать скрипт обновления из даннных reestr-а
        /// если и это не получается - возвращается null
        /// </summary>
        public static string GetUpdateScript(DatabaseType type, string fromVersion, string toVersion)
        {
            // An unknown database type yields null, and the caller treats null as a reason to
            // rebuild.
            if (!UPDATE_SCRIPTS.ContainsKey(type))
            {
                return null;
            }

            string searchVersion = String.Format("{0}=>{1}", fromVersion, toVersion);
            
            // Only an exact single step "from=>to" is used directly. Anything else, such as a jump
            // over several versions, goes through the chain.
            Update update = UPDATE_SCRIPTS[type].Find(item => item.Version == searchVersion);
            if (update == null)
            {
                return BuildUpdateChain(type, fromVersion, toVersion);
            }

            return update.Script;
        }
        
        /// <summary>
        /// Составляет цепочку обновлений с учетом версии, с которой начинается обновление и версии, с которой заканчивается обновление
        /// 
        /// Это необходимо для того, чтобы не ломать обновления, если на сборке пропущены какие-либо версии (упс, забыли же положить в обновление скрипт версии _в середине_ цепочки обновлений)
        /// </summary>
        private static string BuildUpdateChain(DatabaseType type, string fromVersion, string toVersion)
        {
            string fromSearchExpression = String.Format(FROM_VERSION_SEARCH_FORMAT, fromVersion);
            string toSearchExpression = String.Format(TO_VERSION_SEARCH_FORMAT, toVersion);

            // Steps are matched by substring. The chain assumes the list is in ascending order, so
            // that fromIndex is the first step and toIndex the last. Example: 0.95 to 0.111
            // matches "0.95=>0.96" at index 11 and "0.110=>0.111" at index 26, so GetRange takes
            // 26 - 11 + 1 = 16 steps.
            int fromIndex = UPDATE_SCRIPTS[type].FindIndex(item => item.Version.Contains(fromSearchExpression));
            int toIndex = UPDATE_SCRIPTS[type].FindIndex(item => item.Version.Contains(toSearchExpression));
            // If either end is absent, null is returned and the caller rebuilds the database. The
            // result is undefined if toIndex precedes fromIndex.
            if (fromIndex != -1 && toIndex != -1)
            {
                //Собираем
                string createScript = String.Empty;
                
                //Выбираем цепочку
                List<Update> result = UPDATE_SCRIPTS[type].GetRange(fromIndex, toIndex - fromIndex + 1);
                
                foreach (var update in result)
                {
                    // Blank lines separate the scripts, and they are concatenated in list order,
                    // so each step runs after its predecessor in the same batch.
                    createScript += update.Script + Environment.NewLine + Environment.NewLine;
                }
                return createScript;
            }
            
            return null;
        }

        /// <summary>
        /// This is one upgrade step. Version holds the "from=&gt;to" key and Script holds the SQL
        /// text.
        /// </summary>
        class Update
        {
            public string Version { get; set; }
            public string Script { get; set; }
        }
    }
}

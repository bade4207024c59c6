using Microsoft.ApplicationBlocks.Data;

namespace NorveVia
{
    /// <summary>
    /// Общие параметры выполнения запросов
    /// </summary>
    public static class Lib
    {
        /// <summary>
        /// Таймаут команд SQL, секунд
        /// </summary>
        public static int cmdTimeout
        {
            get { return SqlHelper.SqlCommandTimeout; }
        }
    }
}

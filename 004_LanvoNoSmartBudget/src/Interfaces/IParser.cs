namespace LanvoNo.SmartBudget.Interfaces
{
    /// <summary>
    /// Интерфейс сохранения параметров в сервисе.
    /// </summary>
    public interface IParser
    {
        /// <summary>
        /// SQL script text used to create storage for the parsed parameters.
        /// </summary>
        string SqlScriptCreate { get; }
        string SqlScriptInsert { get; }


    }
}

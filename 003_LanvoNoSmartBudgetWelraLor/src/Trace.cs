using System.Diagnostics;

namespace LanvoNo.SmartBudget.WelraLor
{
    /// <summary>
    /// Класс Trace упрощает трейсинг времени исполнения некоторых
    /// блоков внури кода
    /// </summary>
    public sealed class Trace
    {
        #region Конструкторы

        private Trace()
        {
        }

        #endregion

        #region Методы

        #region Write()

        /// <summary>
        /// Does nothing at the moment; calls have no effect.
        /// </summary>
        public static void Write()
        {
        }

        #endregion

        #endregion
    }
}

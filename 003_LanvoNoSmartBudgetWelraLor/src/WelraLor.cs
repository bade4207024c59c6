/*
 * An empty sealed class with a public constructor and no state or behaviour.
 */
namespace LanvoNo.SmartBudget.WelraLor
{
    public sealed class WelraLor
    {
        #region Конструкторы

        #region WelraLor()

        public WelraLor()
        {
        }

        #endregion

        #endregion
    }
}

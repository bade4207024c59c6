using KSCommon.Services;

namespace LanvoNo.SmartBudget.Interfaces
{
    /// <summary>
    /// Интерфейс описывающий объект свойств для документов
    /// </summary>
    public interface IDocumentProperty
    {
        /// <summary>
        /// Код свойства
        /// </summary>
        string PropertyCode
        {
            get;
        }

        /// <summary>
        /// Свойство документа для выполнения
        /// </summary>
        string DisplayValue
        {
            get;
        }

        /// <summary>
        /// Пользовательское ли свойство
        /// </summary>
        bool IsUserProperty
        {
            get;
        }

        /// <summary>
        /// Разрешено ли сброс данного свойства для всех
        /// </summary>
        bool AllowResetAll
        {
            get;
        }

        /// <summary>
        /// Было ли изменено значение свойства на форме
        /// </summary>
        bool PropertyChanged
        {
            get;
        }

        /// <summary>
        /// Raw description array of the property as received from the server.
        /// </summary>
        string[] PropertyDescription
        {
            get;
        }

        /// <summary>
        /// Функция сброса значения свойства
        /// </summary>
        ServerResult ResetUserProperty();
        
        /// <summary>
        /// Функция сброса значения свойства для всех пользователей
        /// </summary>
        ServerResult ResetAll();

        /// <summary>
        /// Вывести диалоговую форму для редактирования свойства (если это возможно)
        /// </summary>
        void ShowEditForm();
    }
}

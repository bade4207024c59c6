using System;
using KSCommon.Services;
using LanvoNo.SmartBudget.KSCommon;


namespace LanvoNo.SmartBudget.Classes
{
    /// <summary>
    /// Reset and load members throw until a derived class overrides them; ResetUserProperty and
    /// ResetAll turn those exceptions into error results.
    /// </summary>
    public abstract class DocPropertyBase : Interfaces.IDocumentProperty, IGetAbleObject
    {
        /// <summary>
        /// Параметры менеджера настроек
        /// </summary>
        protected SettingsManagerParams m_setParams;
        /// <summary>
        /// Positional description: index 1 is the code, index 3 is non-empty for per-user settings,
        /// index 4 is "1" when reset-all is allowed. A shorter array throws
        /// IndexOutOfRangeException from those properties.
        /// </summary>
        private string[] m_pDescr;
        /// <summary>
        /// указывает на то, что данные изменены
        /// и необходимо сохранить изменения.
        /// </summary>
        protected bool m_dataHasChanged;

        /// <summary>
        /// Значение свойства "DataChanged" интерфейса IGetAbleObject
        /// </summary>
        public bool DataChanged { get { return m_dataHasChanged; } }
        /// <summary>
        /// значение настройки в виде строки
        /// </summary>
        protected string m_propValue = "";

        protected DocPropertyBase(string[] propDesc)
        {
            // The setter also runs CalcPropertyValue, so this happens before m_setParams is
            // assigned below; an override reading m_setParams during that first call sees null.
            PropertyDescription = propDesc;
            m_setParams = DocumentSettingsCommon.CreateSettingsManagerParams();
        }

        /// <summary>
        /// Этим методом в производном классе вычисляется
        /// текущие значение свойства, которое запишется в
        /// m_propValue.
        /// </summary>
        protected virtual void CalcPropertyValue()
        {
            // A derived class that does not override this fails on construction, since the
            // constructor assigns PropertyDescription.
            throw new Exception("The method or operation is not realized.");
        }

        /// <summary>
        /// В производном классе переопределяет
        /// сброс личной настройки пользователя
        /// </summary>
        public virtual ServerResult ResetUserPropertyDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        /// <summary>
        /// К производном классе переопределяет сброс
        /// личной настройки пользователя с использованием
        /// веб-сервиса.
        /// </summary>
        public virtual ServerResult ResetUserPropertyWithWebService()
        {
            throw new Exception("The method or operation is not realized.");
        }

        /// <summary>
        /// К производном классе переопределяет сброс
        /// личной настройки всех пользователей
        /// </summary>
        public virtual ServerResult ResetAllPropertyDirect()
        {
            throw new Exception("The method or operation is not realized.");
        }

        /// <summary>
        /// К производном классе переопределяет сброс
        /// личной настройки всех пользователей, с использованием
        /// веб-сервиса для их сохранения
        /// </summary>
        public virtual ServerResult ResetAllPropertyWithWebService()
        {
            throw new Exception("The method or operation is not realized.");
        }

        #region IDocumentProperty Members

        /// <summary>
        /// Значение свойства. Значение вычисляется при обращении
        /// к этому свойству.
        /// </summary>
        public string DisplayValue { get { CalcPropertyValue(); return m_propValue; } }
        /// <summary>
        /// указывает на то, что параметр пользовательский
        /// и именно в этом случае обрабатывается то, что пользователь
        /// меняет в интерфейсе.
        /// </summary>
        public bool IsUserProperty { get { return PropertyDescription[3] != ""; } }
        /// <summary>
        /// определяет разрешено ли переопределять настройку для всех пользователей на компьютере.
        /// </summary>
        public bool AllowResetAll { get { return PropertyDescription[4] == "1"; } }
        /// <summary>
        /// указывает на то, что данные изменены
        /// и необходимо сохранить изменения.
        /// </summary>
        public bool PropertyChanged { get { return m_dataHasChanged; } }
        /// <summary>
        /// код параметра настроек
        /// </summary>
        public string PropertyCode { get { return PropertyDescription[1]; } }
        /// <summary>
        /// Описание параметра
        /// </summary>
        public string[] PropertyDescription
        {
            get { return m_pDescr; }
            // Every assignment recomputes m_propValue immediately, so a derived class must not
            // depend on state it sets up after calling the base constructor.
            protected set { m_pDescr = value; CalcPropertyValue(); }
        }

        public virtual void ShowEditForm()
        {
            throw new Exception("The method or operation is not realized.");
        }
        /// <summary>
        /// Сброс настроек для текущего пользователя.
        /// </summary>
        public ServerResult ResetUserProperty()
        {
            try
            {
                //вызывается абстракция слоя вызова функции - DALLayer.
                FunctionCallLayer dallayer = new FunctionCallLayer(this, ResetUserPropertyDirect, ResetUserPropertyWithWebService);

                // The layer receives both the direct and the service delegate; SettingsManager
                // picks which one runs, so both overrides must be supplied.
                return SettingsManager.LoadSettingsObject(dallayer);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при сбросе настройки", ex);
                // Failures are logged and returned as a result object instead of thrown, so
                // callers must inspect the ServerResult rather than catch.
                return ServiceWrapper.GetResultObject(null, ex);

            }
        }
        /// <summary>
        /// Сброс настройки для всех пользователей на компьютере
        /// </summary>
        public ServerResult ResetAll()
        {
            try
            {
                //вызывается абстракция слоя вызова функции - DALLayer.
                FunctionCallLayer dallayer = new FunctionCallLayer(this, ResetAllPropertyDirect, ResetAllPropertyWithWebService);

                // Same dispatch as ResetUserProperty, with the reset-all pair of delegates.
                return SettingsManager.LoadSettingsObject(dallayer);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при сбросе настройки для всех пользователей", ex);
                return ServiceWrapper.GetResultObject(null, ex);

            }
        }

        #endregion

        #region IGetAbleObject Members

        /// <summary>
        /// Загружает данные напрямую
        /// </summary>
        /// <returns>В этом методе загрузки данных можно
        /// обращаться через сервис данных или вообще обойти
        /// сервис приложения и обратиться непосредственно к
        /// серверу БД. Эти перехояты проходят за счет абстракции слоя
        /// вызова функций загрузки в настройках менеджера настроек.
        /// </returns>
        public virtual ServerResult LoadDirect()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Выполняет запрос к серверу приложения с целью загрузки данных
        /// </summary>
        public virtual ServerResult LoadFromWebService()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Параметры настроек менеджера 
        /// </summary>
        public SettingsManagerParams ManagerParams
        {
            get { return m_setParams; }
        }

        #endregion
    }
}

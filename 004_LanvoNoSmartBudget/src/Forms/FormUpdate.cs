using System;
using System.ComponentModel;
using System.Deployment.Application;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinProgressBar;
using LanvoNo.SmartBudget.Classes;
using KSCommon;
using Application = System.Windows.Forms.Application;

namespace LanvoNo.SmartBudget.Forms
{
  /// <summary>
  /// Проверка и установка обновлений программы.
  /// </summary>
  public partial class FormUpdate : BoundsStorableForm
  {
    /// <summary>
    /// Form that checks for a ClickOnce update, lets the user download and install it, and offers a
    /// restart.
    /// </summary>
    public FormUpdate()
    {
      InitializeComponent();
      // Runs after InitializeComponent so the bounds LoadBounds applies are not overwritten by the
      // designer layout.
      LoadBounds();
    }

    private bool m_deploymentHooked;

    private void FormUpdate_Load(object sender, EventArgs e)
    {
      // Do we already know that we are deployed with ClickOnce?
      if (ApplicationDeployment.IsNetworkDeployed)
      {
        // Yep we are so we can attach some event handlers to detect when new updates
        // are available.

        // Useful when you want to notify the user that an update is available.
        // Wire it up.
        ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;
        // Handlers are attached before the check starts so an early completion is not missed. When
        // the app is not network deployed, nothing runs and the window stays blank.
        ad.CheckForUpdateCompleted += ad_CheckForUpdateCompleted;
        ad.CheckForUpdateProgressChanged += ad_CheckForUpdateProgressChanged;
        ad.CheckForUpdateAsync();
        m_deploymentHooked = true;
      }
    }

    /// <summary>
    /// Event fired automatically, as the application checks 
    /// the originating URL for updates.
    /// We can use this event to notify the user of the progress, if we want.
    /// </summary>
    void ad_CheckForUpdateProgressChanged
        (object sender, DeploymentProgressChangedEventArgs e)
    {
      // Integer division truncates: 1536500 bytes shows as 1500K.
      ulMessage.Text = String.Format("Загрузка: {0}. {1:D}K из {2:D}K закачано.",
          GetProgressString(e.State), e.BytesCompleted / 1024, e.BytesTotal / 1024);
    }

    /// <summary>
    /// By trapping the current state, we can change the message we
    /// show to the user.
    /// </summary>
    private static string GetProgressString(DeploymentProgressState state)
    {
      // Only three download states exist, so the else branch covers the deployment manifest.
      if (state == DeploymentProgressState.DownloadingApplicationFiles)
        return "файлы приложения ";
      else if (state == DeploymentProgressState.DownloadingApplicationInformation)
        return "манифест приложения ";
      else
        return "манифест сборки ";
    }

    /// <summary>
    /// Здесь срабатывает при проверке обновлений в фоновом режиме
    /// Этот код просто реагирует на факт наличия обновления, оповещает пользователя всегда.
    /// </summary>
    void ad_CheckForUpdateCompleted
      (object sender, CheckForUpdateCompletedEventArgs e)
    {
      // This code just reacts to the event and notifies the user
      // whether a new version was found or not

      if (e.Error != null)
      {
        MessageBox.Show("Ошибка: Невозможно получить новую версию. Причина: \n"
             + e.Error.Message + "\nПожалуйста, сообщите об ошибке разработчикам.");
        // Each failure branch returns so the user gets one message and no install prompt.
        return;
      }
      if (e.Cancelled)
      {
        MessageBox.Show("Обновление отменено.");
        return;
      }
      if (e.UpdateAvailable)
      {
        // A required update, where the installed version is below the server's minimum, skips the
        // opt-in dialog.
        if (!e.IsUpdateRequired)
        {
          // Display a message that asks the user to opt-in
          DialogResult dr = MessageBox.Show("Доступно обновление. Обновить программу? ",
            "Доступно обновление", MessageBoxButtons.OKCancel);
          if (DialogResult.OK == dr)
          {
            BeginUpdate();
          }
        }
        else
        {
          // Indicate to the user that this is an essential update and does not allow opt-in
          MessageBox.Show("A mandatory update is available for your application. We will install the "
              + "update now, after which we will save all of your in-progress data and restart your application.");
          BeginUpdate();
        }
      }
      else
      {
        MessageBox.Show("Программа не нуждается в обновлении.");
      }
    }

    #region Обновление

    /// <summary>
    /// Запускает установку обновления.
    /// </summary>
    private void BeginUpdate()
    {
      var ad = ApplicationDeployment.CurrentDeployment;
      if (ad == null)
      {
        MessageBox.Show(":(");
        return;
      }

      // Handlers are subscribed before UpdateAsync starts.
      ad.UpdateCompleted += ad_UpdateCompleted;
      ad.UpdateProgressChanged += ad_UpdateProgressChanged;
      ad.UpdateAsync();
    }

    /// <summary>
    /// Событие, отвечающее за прогресс обновления.
    /// </summary>
    void ad_UpdateProgressChanged(object sender, DeploymentProgressChangedEventArgs e)
    {
      // Exceptions are shown here so they do not escape the event handler.
      try
      {
        // A shift by 10 equals division by 1024 for these non-negative counts: 2048000 bytes gives
        // 2000K.
        string sMessage = string.Format("{0:D}K загружено из {1:D}K - {2:D}% завершено.",
            (e.BytesCompleted >> 10), (e.BytesTotal >> 10), e.ProgressPercentage);

        ulMessage.Text = sMessage;
        upbDownLoad.Value = e.ProgressPercentage;
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }

    /// <summary>
    /// Событие по завершению обновления. В этот момент доступна перезагрузка.
    /// </summary>
    void ad_UpdateCompleted(object sender, AsyncCompletedEventArgs e)
    {
      try
      {
        // Cancellation is checked first, so a cancelled update never shows the error text.
        if (e.Cancelled)
        {
          MessageBox.Show("Обновление было отменено");
          return;
        }
        else if (e.Error != null)
        {
          MessageBox.Show("Ошибка: Не возможно установить последнюю версию приложения. Причина: \n"
            + e.Error.Message + "\nСообщите об ошибке администратору.");
          return;
        }

        DialogResult dr = MessageBox.Show("Приложение было обновлено. Перезапустить? "
          + "(Если не перезапустить, то изменения будут доступны при следующем запуске программы.)",
          "Перезапустить приложение?", MessageBoxButtons.OKCancel);
        if (DialogResult.OK == dr)
        {
          // Under ClickOnce, Restart relaunches through the deployment, so the new version runs.
          Application.Restart();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
    }

    #endregion


    private void FormUpdate_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Saved on every close so the next LoadBounds restores this position.
      SaveBounds();
      if (m_deploymentHooked)
        UnhookDeployment();
    }

    // A method of its own: Mono has no ApplicationDeployment, and a method that names it fails as a whole.
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void UnhookDeployment()
    {
      ApplicationDeployment ad = ApplicationDeployment.CurrentDeployment;
      ad.CheckForUpdateCompleted -= ad_CheckForUpdateCompleted;
      ad.CheckForUpdateProgressChanged -= ad_CheckForUpdateProgressChanged;
      ad.UpdateCompleted -= ad_UpdateCompleted;
      ad.UpdateProgressChanged -= ad_UpdateProgressChanged;
    }
  }
}

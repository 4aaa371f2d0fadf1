/*
 * Shows update progress: the status handler sets the status text, reveals the size and percentage
 * labels only while files download, and resets the bar to zero when preparation starts; the
 * progress handler fills those labels and the bar.
 */
using Avalonia.Controls;
using Schule_als_Staat.Core.Update;

namespace Schule_als_Staat.Core.UI.SharedComponents
{
    public partial class AppUpdateProgressbarUserControl : UserControl
    {
        public AppUpdateProgressbarUserControl()
        {
            InitializeComponent();
        }

        public void OnUpdateStatusChangedEventHandler(object? sender, UpdateService.UpdateStatusE e)
        {
            StatusTextBlock.Text = UpdateService.GetUpdateStatusString(e);
            if (e == UpdateService.UpdateStatusE.DateienHerunterladen)
            {
                DownloadSizeTextBlock.IsVisible = true;
                DownloadPercentageTextBlock.IsVisible = true;
            }
            else
            {
                DownloadSizeTextBlock.IsVisible = false;
                DownloadPercentageTextBlock.IsVisible = false;
            }

            // Each install starts the bar from zero while it prepares; size and percentage stay
            // hidden until the download begins.
            if (e == UpdateService.UpdateStatusE.Vorbereiten)
            {
                AppProgressbar.Value = 0;
            }
        }

        public void OnDownloadProgressChangedEventHandler(object? sender, UpdateService.OnDownloadProgressChangedEventArgs e)
        {
            double Percentage = e.GetPercentage();
            // Fractions above 1 are dropped, so the bar and labels keep their last values.
            if (Percentage > 1)
                return;
            long TotalMb = e.GetMbTotal();
            long DownloadedMb = e.GetMbDownloaded();

            // A total of zero leaves the size label unchanged instead of showing 0MB.
            if (TotalMb != 0)
            {
                DownloadSizeTextBlock.Text = $"{DownloadedMb}MB / {TotalMb}MB";
            }

            // The fraction is truncated to whole percent, so 0.427 shows as 42%.
            DownloadPercentageTextBlock.Text = $"{(int)(Percentage * 100)}%";
            SetProgressBarValue(Percentage);
        }

        /// <summary>
        /// Takes the fraction as passed, with no clamping; the download handler only passes values
        /// up to 1.
        /// </summary>
        public void SetProgressBarValue(double percentage)
        {
            AppProgressbar.Value = percentage;
        }
    }
}

/*
 * Shows the message of an installation exception; Exit ends the process with code 1 and Retry puts
 * a fresh install control in the main window.
 */
using System;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Schule_als_Staat.Core.UI;

namespace Schule_als_Staat.Installer;

public partial class InstallationFailedUserControl : UserControl
{
    public InstallationFailedUserControl(Exception ex)
    {
        InitializeComponent();
        ExceptionTextBlock.Text = ex.Message;
    }

    private void ExitButton_OnClick(object? sender, RoutedEventArgs e)
    {
        Environment.Exit(1);
    }

    private void RetryButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // Relies on App.MainWindow being set.
        App.MainWindow.Content = new InstallUserControl();
    }
}

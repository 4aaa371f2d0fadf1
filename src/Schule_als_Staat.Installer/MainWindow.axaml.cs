/*
 * Hosts the installer window, which keeps its cursor in step with the window's scaling and swaps
 * in the install view when Install is clicked.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Schule_als_Staat.Core.UI;

namespace Schule_als_Staat.Installer;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        Loaded += (_, _) => Cursor = CursorService.GetCursor(this);
        ScalingChanged += (_, _) => Cursor = CursorService.GetCursor(this);
    }

    private void InstallButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Replacing the content starts installation, because the new control begins installing on
        // Loaded.
        Content = new InstallUserControl();
    }
}

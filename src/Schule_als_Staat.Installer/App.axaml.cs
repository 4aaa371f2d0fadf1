/*
 * Starts the Avalonia installer app: it loads its XAML and, under a classic desktop lifetime,
 * creates the main window and keeps it in a static property.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Themes.Fluent;

namespace Schule_als_Staat.Installer;

public class App : Application
{
    /// <summary>
    /// Stays null unless the lifetime is classic desktop.
    /// </summary>
    public static MainWindow MainWindow { get; private set; }
    
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }
    
    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var mainWindow = new MainWindow();
            desktop.MainWindow = mainWindow;
            MainWindow = mainWindow;
        }
        
        base.OnFrameworkInitializationCompleted();
    }
}

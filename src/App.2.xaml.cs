/*
 * Runs the application's startup sequence on a background task. It loads the settings, reads the
 * Infobox client configuration, deletes older LDT files, starts the Infobox client and waits for
 * it to exit, then merges the LDT files for the configured version and shuts down. A MainWindow
 * serves as the status window and is reached through Current.Dispatcher, because the sequence does
 * not run on the UI thread. A TaskCompletionSource links the client's Exited event to the await
 * that starts the merge. Each failed step shows its message, waits 1500 ms so it can be read, and
 * then ends the dispatcher.
 */
using System.CodeDom;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Threading;
using LdtMerge.Infobox.Services;
using LdtMerge.Ldt.Services;
using LdtMerge.Models;
using LdtMerge.Settings.Services;
using LdtMerge.Settings.Stores;
using Microsoft.Extensions.Configuration;
using Microsoft.Win32;

namespace LdtMerge;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    protected override void OnStartup(StartupEventArgs e)
    {
        Exit += App_Exit;

        try
        {
            // AddJsonFile without the optional flag makes Build throw when appsettings.json is
            // missing next to the executable, so that case ends in the Startup Error box below.
            IConfigurationRoot config = new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory).AddJsonFile("appsettings.json").Build();
            // The task is not awaited, so OnStartup returns at once and exceptions thrown inside
            // RunProcessAsync never reach this catch.
            Task.Run(async () => { await RunProcessAsync(); });
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "Startup Error");
            // Shuts down the dispatcher without calling the remaining startup code in
            // RunProcessAsync.
            CloseApp();
        }

        base.OnStartup(e);
    }

    private void App_Exit(object sender, ExitEventArgs e)
    {
    }

    /// <summary>
    /// The steps must run in this order. Settings fill the shared store first, because every later
    /// step reads paths, names and the LDT version from it. Each step before the merge returns
    /// early on failure.
    /// </summary>
    private static async Task RunProcessAsync()
    {
        // One store instance is shared by all services, so values set by LoadSettings, and a
        // FileName chosen later by a merge service, are seen by all of them.
        SettingsStore settingsStore = new();

        SettingsService settingsService = new(settingsStore);
        InfoBoxService infoBoxService = new(settingsStore);

        Ldt2Service ldt2Service = new(settingsStore);
        Ldt3Service ldt3Service = new(settingsStore);

        // show splash
        MainWindow? splashScreen = null;

        splashScreen = null;
        // Completed by the Exited handler or faulted when Start fails. The merge step awaits it,
        // so a fault skips the merge and goes to the catch and finally blocks.
        TaskCompletionSource<bool> tcs = new();

        // Invoke blocks until the window exists on the UI thread, so splashScreen is assigned
        // before the null check below.
        Current.Dispatcher.Invoke(() =>
        {
            splashScreen = new MainWindow();
            splashScreen.Show();
        });

        // Progress captures the SynchronizationContext of the thread that creates it, and this
        // thread has none, so ProgressChanged runs on the thread pool and ShowSplashMessage
        // marshals to the UI.
        Progress<ProgressModel> progress = new();
        progress.ProgressChanged += (s, e) => ShowSplashMessage(splashScreen, e.Text);

        if (splashScreen is null)
        {
            MessageBox.Show("Fehler beim Erstellen des Fensters", "Startup Error");
            CloseApp();
            return;
        }

        try
        {
            ShowSplashMessage(splashScreen, "Lade Konfiguration...");
            settingsService.LoadSettings(GetAppSettingsFilePath());
        }
        catch (Exception ex)
        {
            ShowSplashMessage(splashScreen, "Fehler beim Starten der Anwendung", ex.Message);
            await Task.Delay(1500);
            CloseApp();
            return;
        }

        try
        {
            ShowSplashMessage(splashScreen, "Lese Infobox Konfiguration...");
            // The config file sits next to the client executable and is named after it with
            // ".config" appended.
            var configFilePath = Path.Join(settingsStore.InfoBoxSettings.InfoboxClientPath, settingsStore.InfoBoxSettings.InfoboxClientAppName + ".config");
            infoBoxService.LoadInfoboxSettings(configFilePath);
        }
        catch (Exception ex)
        {
            ShowSplashMessage(splashScreen, "Fehler beim Lesen der Infobox Konfiguration", ex.Message);
            await Task.Delay(1500);
            CloseApp();
            return;
        }

        try
        {
            ShowSplashMessage(splashScreen, "Bereinige vorhandene LDT Dateien...");
            // Removes the configured target file and every matching file written before this
            // process started, so files produced during this run are kept for the merge.
            Ldt.Helpers.FileHelper.DeleteFiles(settingsStore.LdtSettings.LdtPath, settingsStore.LdtSettings.FileExtension, Process.GetCurrentProcess().StartTime, settingsStore.LdtSettings.FileName);
        }
        catch (Exception ex)
        {
            ShowSplashMessage(splashScreen, "Fehler beim Bereinigen vorhandener LDT Dateien", ex.Message);
            await Task.Delay(1500);
            CloseApp();
            return;
        }

        // start Infobox Web Client
        Process? process = null;

        try
        {
            ShowSplashMessage(splashScreen, "Starte Infobox Web Client...");
            var appExePath = Path.Join(settingsStore.InfoBoxSettings.InfoboxClientPath, settingsStore.InfoBoxSettings.InfoboxClientAppName);

            // EnableRaisingEvents is required for Exited to be raised.
            process = new Process { EnableRaisingEvents = true, StartInfo = new ProcessStartInfo(appExePath) { UseShellExecute = true } };

            // A non-zero exit code faults the completion source, so the merge is skipped and the
            // error text is shown instead.
            process.Exited += (s, e) =>
            {
                try
                {
                    if (process.ExitCode != 0)
                        _ = $"Process exited with code: {process.ExitCode} (PID: {process.Id})";
                    else
                        _ = $"Process completed successfully (PID: {process.Id})";

                    // Update UI on main thread
                    Current.Dispatcher.Invoke(() =>
                    {
                        if (splashScreen != null)
                        {
                            splashScreen.UpdateStatus($"Infobox Web Client wurde beendet...");
                            splashScreen.SetProgressIndeterminate(true);
                        }
                    });

                    if (process.ExitCode != 0)
                        tcs.SetException(new InvalidOperationException($"The process exited with code {process.ExitCode}"));
                    else
                        tcs.SetResult(true);
                }
                catch (Exception ex)
                {
                    _ = $"Error handling process exit: {ex.Message}";
                    tcs.SetException(new InvalidOperationException("Error handling process exit", ex));
                }
            };

            // When Start returns false, the completion source is faulted instead of returning
            // early, so the await below throws and the finally block still closes the window and
            // the app.
            if (!process.Start())
            {
                ShowSplashMessage(splashScreen, "Fehler beim Start des Infobox Clients");
                await Task.Delay(1500);

                var errorMessage = "Fehler beim Starten des Infobox Web Clients";
                tcs.SetException(new InvalidOperationException(errorMessage));
            }
            else
            {
                // Hidden while the client runs and shown again once it has exited.
                await Current.Dispatcher.InvokeAsync(() => splashScreen?.Hide());
            }
        }
        catch (Exception ex)
        {
            _ = $"Process start error: {ex.Message}";
            ShowSplashMessage(splashScreen, "Fehler beim Starten der Anwendung", ex.Message);
            await Task.Delay(1500);

            process?.Dispose();

            CloseApp();
            return;
        }

        // merge ldts after InfoBoxWebClient exited or crashed
        try
        {
            // Suspends the sequence until the client exits or its start failed.
            await tcs.Task;

            Current.Dispatcher.Invoke(() =>
            {
                if (splashScreen != null)
                {
                    splashScreen.Show();
                    splashScreen.UpdateStatus("Starte LDT Zusammenführung...");
                    splashScreen.SetProgressIndeterminate(true);
                }
            });

            // Only versions 2 and 3 have a merge; any other value skips straight to the finally
            // block.
            switch (settingsStore.LdtSettings.Version)
            {
                case 2:
                    await ldt2Service.MergeFilesAsync(progress);
                    break;

                case 3:
                    await ldt3Service.MergeFilesAsync(progress);
                    break;
            }
        }
        catch (Exception ex)
        {
            _ = $"Process error: {ex.Message}";
            ShowSplashMessage(splashScreen, "Application error", ex.Message);
            await Task.Delay(1500);
        }
        finally
        {
            // Runs after both a merge and an error, so every path that reaches the await ends by
            // closing the window and shutting down.
            process?.Dispose();
            // close splashscreen
            await Current.Dispatcher.InvokeAsync(() =>
            {
                if (splashScreen is not null)
                {
                    splashScreen.UpdateStatus("wird beendet...");
                    splashScreen.SetProgressIndeterminate(false);
                }

                // The 1500 ms delay keeps the closing message visible before the window closes and
                // the dispatcher stops.
                _ = Task.Delay(1500).ContinueWith(async _ =>
                {
                    await Current.Dispatcher.InvokeAsync(() =>
                    {
                        try
                        {
                            splashScreen?.Close();
                        }
                        catch (Exception)
                        {
                        }

                        CloseApp();
                    });
                });
            });
        }
    }

    /// <summary>
    /// Sets "message", or "message" and "detail" on two lines, as the window status. Exceptions are
    /// swallowed so that a failing status update cannot abort the startup sequence.
    /// </summary>
    private static void ShowSplashMessage(MainWindow? splashScreen, string message, string? detail = null)
    {
        try
        {
            Current.Dispatcher.Invoke(() =>
            {
                splashScreen?.UpdateStatus(detail is not null ? $"{message}\n{detail}" : message);
            });
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The file is expected beside the executable, the same file the OnStartup check loads.
    /// </summary>
    private static string GetAppSettingsFilePath()
    {
        return Path.Join(AppContext.BaseDirectory, "appsettings.json");
    }

    /// <summary>
    /// InvokeShutdown stops the dispatcher's message loop, which ends the WPF application.
    /// </summary>
    private static void CloseApp()
    {
        Current.Dispatcher.InvokeShutdown();
    }
}

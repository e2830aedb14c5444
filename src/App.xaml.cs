/*
 * Runs the whole job on one background task started at startup. Settings from appsettings.json and
 * the client settings are loaded into the shared SettingsStore, leftover lab files are deleted or
 * the run is aborted, and the external client is started. After the client exits, the files are
 * merged by the service matching the configured version. The TaskCompletionSource carries the
 * client's outcome from its Exited event, or from a failed start, to the waiting task. Status
 * lines go through UpdateWindowMessage, which marshals onto the UI thread, and failures become
 * status text chosen by exception type before the finally block shuts the app down.
 */
using LdtMerge.Exceptions;
using LdtMerge.Infobox.Services;
using LdtMerge.Ldt.Helpers;
using LdtMerge.Ldt.Services;
using LdtMerge.Models;
using LdtMerge.Settings.Services;
using LdtMerge.Settings.Stores;
using LGSN.WpfMessageDialog;
using Microsoft.Extensions.Configuration;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace LdtMerge
{
    
   
    public partial class App : Application
    {
        /// <summary>
        /// Completed by OnProcessExited (a result on exit code 0, a ProcessException otherwise) or
        /// by CreateInfoBoxProcess when the start fails; the merge runs only if awaiting it does
        /// not throw.
        /// </summary>
        private readonly TaskCompletionSource<bool> tcs = new();
        /// <summary>
        /// The one store handed to every service, so the values SettingsService loads are the ones
        /// the merge services read later.
        /// </summary>
        private readonly SettingsStore settingsStore = new();
        private readonly Progress<ProgressModel> progress = new();
        private MainWindow mainWindow;
        private Process process;

        protected override void OnStartup(StartupEventArgs e)
        {     
            Exit += App_Exit;

            try
            {
                // Lade Konfiguration
                new ConfigurationBuilder()
                    .SetBasePath(AppContext.BaseDirectory)
                    .AddJsonFile("appsettings.json")
                    .Build();

                // Not awaited, so OnStartup returns and the dispatcher can run the UI while the
                // job works on a pool thread; UI access from the job goes through RunOnMainThread,
                // and RunProcessAsync catches its own errors.
                _ = Task.Run(async () =>
                {
                    await RunProcessAsync();
                });
            }
            catch (Exception ex)
            {

                // Only failures raised synchronously here land in this catch, such as a missing
                // appsettings.json when the configuration is built; errors of the background task
                // do not.
                MessageBox.Show(ex.Message, "Startup Error");
                CloseApp();
            }

            base.OnStartup(e);
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {

        }

        private async Task RunProcessAsync()
        {       
            var settingsService = new SettingsService(settingsStore);
            var infoBoxService = new InfoBoxService(settingsStore);
            var ldt2Service = new Ldt2Service(settingsStore);
            var ldt3Service = new Ldt3Service(settingsStore);

            try
            {
                // Lade Klienteneinstellungen
                progress.ProgressChanged += OnProgressChanged;
                LoadSettings(settingsService);
                LoadInfoBoxSettings(infoBoxService);

                // False only when the user declines deleting the leftover files; the client is
                // then never started and the finally block ends the app.
                if (!ExistentFilesHandeled())
                {
                    UpdateWindowMessage("wird beendet...", string.Empty, false);
                    return;
                }

                CreateInfoBoxProcess();

                // Waits for the client to exit; a failed start or a non-zero exit code rethrows
                // the ProcessException here, so merging is skipped.
                await tcs.Task;

                // LDTs zusammenführen
                await MergeLdtsAsync(settingsStore, progress, ldt2Service, ldt3Service);

                UpdateWindowMessage("wird beendet...", string.Empty, false);
              
            }
            catch (WindowException ex)
            {
                MessageBox.Show(ex.Message, "Startup Error");
            }
            catch (SettingsException ex)
            {
                UpdateWindowMessage("Fehler beim Starten der Anwendung:", ex.Message, false);
            }
            catch (InfoBoxSettingsException ex)
            {
                UpdateWindowMessage("Fehler beim Lesen der Infobox Konfiguration:", ex.Message, false);
            }
            catch (CleanupLdtException ex)
            {
                UpdateWindowMessage("Fehler beim Bereinigen vorhandener LDT Dateien:", ex.Message, false);
            }
            catch (ProcessException ex)
            {
                UpdateWindowMessage(ex.Message, string.Empty, false);
            }
            catch (LdtMergeException ex)
            {
                UpdateWindowMessage("Fehler beim Zusammenführen der LDTs:", ex.Message, false);
            }
            catch (DirectoryNotFoundException ex)
            {
                // Merge and cleanup wrap their errors, so this type arrives only from unwrapped
                // steps such as loading settings or searching for leftover files.
                UpdateWindowMessage("Fehler beim Öffnen des Verzeichnisses:", ex.Message, false);
            }
            catch (Exception ex)
            {
                // Dialogs are windows, so they are shown on the UI thread, not the pool thread.
                RunOnMainThread(() => MessageDialog.Show(ex.Message, "Unbehandelter Fehler", MessageBoxButton.OK, TitleBarType.Orange));
            }
            finally
            {
                // Keeps the last status line, including any error text, readable for 1.5 seconds
                // before the window closes.
                await Task.Delay(1500);
                progress.ProgressChanged -= OnProgressChanged;
                process?.Dispose();
                RunOnMainThread(() =>
                {
                    mainWindow?.Close();
                });

                CloseApp();
            }
        }

        /// <summary>
        /// Chooses the service by the configured Version: 2 and 3 each merge, and any other value
        /// merges nothing and returns normally. Service errors are rethrown as LdtMergeException
        /// carrying only the message, which RunProcessAsync shows under one merge heading.
        /// </summary>
        private async Task MergeLdtsAsync(SettingsStore settingsStore, Progress<ProgressModel> progress, Ldt2Service ldt2Service, Ldt3Service ldt3Service)
        {
            UpdateWindowMessage("Starte LDT Zusammenführung...", null, true);

            try
            {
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
                throw new LdtMergeException(ex.Message);
            }
        }

        private void CreateInfoBoxProcess()
        {
            UpdateWindowMessage("Starte Infobox Web Client...", null, true);

            var appPath = Path.Join(settingsStore.InfoBoxSettings.InfoboxClientPath, settingsStore.InfoBoxSettings.InfoboxClientAppName);

            // EnableRaisingEvents is needed for Exited to fire at all; UseShellExecute lets the
            // shell start the target, so the path need not name an executable.
            process = new Process
            {
                EnableRaisingEvents = true,
                StartInfo = new ProcessStartInfo(appPath)
                {
                    UseShellExecute = true
                }
            };

            // Attached before Start so that an immediate exit still completes the
            // TaskCompletionSource.
            process.Exited += OnProcessExited;

            var started = process.Start();

            // False means no new process was started, so Exited would never fire; the exception is
            // set directly instead.
            if (!started)
            {
                tcs.SetException(new ProcessException("Fehler beim Start des Infobox Clients"));
                return;
            }

            RunOnMainThread(() =>
            {
                mainWindow?.Hide();
            });
        }

        /// <summary>
        /// Returns true when no leftover files exist or they were deleted, and false only when the
        /// user refuses deletion. Candidates come from FileHelper.GetFiles with the folder, the
        /// search pattern, this process's start time and the configured target name; with
        /// AskBeforeRemoval off they are deleted without a prompt.
        /// </summary>
        private bool ExistentFilesHandeled()
        {
            var existentFiles = FileHelper.GetFiles(settingsStore.LdtSettings.LdtPath,
                                                          settingsStore.LdtSettings.FileExtension,
                                                          Process.GetCurrentProcess().StartTime,
                                                          settingsStore.LdtSettings.FileName);

            if (existentFiles.Any() is false)
                return true;

            if (settingsStore.LdtSettings.AskBeforeRemoval is false)
            {
                CleanUpLdtFiles(existentFiles);
                return true;
            }

            UpdateWindowMessage("Achtung LDTs vorhanden!");

            var answer = Current.Dispatcher.Invoke(() => MessageDialog.Show("Es befinden sich LDT Dateien im Eingangsordner.\nSollen diese gelöscht werden?", "LDT Dateien vorhanden",
                                                    MessageBoxButton.YesNo, TitleBarType.Orange));

            // Any answer but Yes, including closing the dialog, keeps the files and makes the
            // caller abort the run.
            if (answer != MessageBoxResult.Yes)
                return false;

            CleanUpLdtFiles(existentFiles);
            return true;
        }

        private void CleanUpLdtFiles(IEnumerable<FileInfo> existentFiles)
        {
            try
            {
                UpdateWindowMessage("Bereinige vorhandene LDT Dateien...");
                FileHelper.DeleteFiles(existentFiles);
            }
            catch (Exception ex)
            {
                throw new CleanupLdtException(ex.Message);
            }
        }

        private void LoadInfoBoxSettings(InfoBoxService infoBoxService)
        {
            UpdateWindowMessage("Lese Infobox Konfiguration...");
            infoBoxService.LoadInfoboxSettings();
        }

        private void LoadSettings(SettingsService settingsService)
        {
            UpdateWindowMessage("Lade Konfiguration...");
            var appSettingsFilePath = GetAppSettingsFilePath();
            settingsService.LoadSettings(appSettingsFilePath);
        }

        /// <summary>
        /// Callable from the background task because the work runs on the UI thread via
        /// Dispatcher.Invoke. The first call creates the window; a hidden one, such as while the
        /// client runs, is shown and made topmost only briefly, so Activate brings it to the front
        /// without keeping it above other windows. Any exception is rethrown as WindowException.
        /// </summary>
        private void UpdateWindowMessage(string message, string detail = null, bool isIndeterminate = true)
        {
            try
            {
                RunOnMainThread(() =>
                {
                    mainWindow ??= new MainWindow();

                    if (mainWindow.IsVisible is false)
                    {
                        mainWindow.Show();
                        mainWindow.Topmost = true;
                        mainWindow.Activate();
                        mainWindow.Topmost = false;
                    }

                    SetMessage(message, detail);                    
                    mainWindow.SetProgressIndeterminate(isIndeterminate);
                });
            }
            catch (Exception)
            {
                throw new WindowException("Fehler beim Erstellen des Fensters");
            }
        }

        /// <summary>
        /// A non-null detail goes on a second line, so an empty detail gives "wird beendet..."
        /// followed by a line break. Errors while setting the text are ignored, so a status line
        /// cannot abort the run.
        /// </summary>
        private void SetMessage(string message, string detail = null)
        {
            try
            {
                mainWindow?.UpdateStatus(detail != null ? $"{message}\n{detail}" : message);
            }
            catch (Exception)
            {
            }
        }

        private static string GetAppSettingsFilePath()
        {
            return Path.Join(AppContext.BaseDirectory, "appsettings.json");
        }

        private static void RunOnMainThread(Action action)
        {
            Current.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Runs on a pool thread when the client exits. It detaches itself, shows the status window
        /// again with a message, then completes the TaskCompletionSource by exit code, which
        /// resumes RunProcessAsync.
        /// </summary>
        private void OnProcessExited(object sender, EventArgs e)
        {
            if (sender is not Process process)
                return;

            process.Exited -= OnProcessExited;

            UpdateWindowMessage("Infobox Web Client wurde beendet...");

            if (process.ExitCode != 0)
            {
                tcs.SetException(new ProcessException($"The process exited with code {process.ExitCode}"));
            }
            else
            {
                tcs.SetResult(true);
            }
        }

        private void OnProgressChanged(object sender, ProgressModel e)
        {
            // Uses the default indeterminate flag, so every service report switches the progress
            // bar back to its running animation.
            UpdateWindowMessage(e.Text);
        }

        private static void CloseApp()
        {
            Current.Dispatcher.InvokeShutdown();
        }
    }
}

/*
 * Runs a tray-resident window that downloads YouTube watch pages as MP4 files into a chosen
 * folder. At start it launches an updater process, reads settings from the registry through
 * regTools, loads the UI texts from a language XML file and checks a registration key. Once the
 * window handle exists it joins the Win32 clipboard viewer chain, so a copied watch URL can be
 * offered for download; the download button does the same with the URL typed into the text box.
 * Both paths go to AddYoutubeFile, which resolves the video on a BackgroundWorker, then on the UI
 * thread settles file-name clashes, adds a YoutubeItem to the bound list and starts an
 * asynchronous WebClient download whose events update progress and remove the item. Closing the
 * window only hides it, unless the tray Close item set needClose first; then the window leaves the
 * clipboard chain and cancels every download.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

using YoutubeProject.Messages;
using YoutubeProject.Splash;
using System.ComponentModel;
using System.Windows;
using System.Runtime.InteropServices;
using YoutubeProject.youtube;
using System.Windows.Input;
using System.Xml;

#endregion

namespace YoutubeProject
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Bound to the list view as its ItemsSource, with one entry per running download. An entry
        /// is removed when its download completes, is cancelled or fails, and BasicURL (the page
        /// URL) is the key used to find it and to refuse duplicates.
        /// </summary>
        private ObservableCollection<YoutubeItem> items = new ObservableCollection<YoutubeItem>();
        /// <summary>
        /// Used as a plain string prefix before file names, so it must end with a path separator;
        /// the settings handler appends one for this reason.
        /// </summary>
        private string saveTo = string.Empty;
        /// <summary>
        /// Mirrors the registry run-at-startup state and is flipped by the tray menu handler.
        /// </summary>
        private bool runAtStartUp = true;
        /// <summary>
        /// While false, closing the window only hides it to the tray. Only cmClose_Click sets it
        /// true, and it stays true for the real shutdown.
        /// </summary>
        private bool needClose = false;

        /// <summary>
        /// Registry access; Read returns an object that can be null, which is why most reads below
        /// are wrapped in try blocks or null checks.
        /// </summary>
        RegistryTools regTools = new RegistryTools();
        /// <summary>
        /// Tray icon taken from the window resources in the constructor. Its context menu is
        /// searched in LoadSettings and it is disposed on the final close.
        /// </summary>
        private H.NotifyIcon.TaskbarIcon tb;

        /// <summary>
        /// Base name of the language XML file and of the help file; the default is replaced by the
        /// registry value and later by the settings dialog.
        /// </summary>
        private string language = "english";
        /// <summary>
        /// When false, clipboard changes are ignored. Both the registry and the settings dialog can
        /// change it.
        /// </summary>
        private bool readClipboard = true;

        /// <summary>
        /// The order matters here: tb must be set before LoadSettings uses its context menu, and
        /// LoadSettings must run before LoadLanguage because it may replace the language name.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // The icon is a resource rather than part of the window's tree, so it is looked up and
            // created explicitly; this needs InitializeComponent to have run first.
            tb = (H.NotifyIcon.TaskbarIcon)FindResource("MyNotifyIcon");
            tb.ForceCreate(false);
            listViewDownloads.ItemsSource = items;

            // Folder of the running assembly with a trailing backslash, used to find the updater
            // beside the executable.
            string path = System.IO.Path.GetDirectoryName(System.Windows.Application.ResourceAssembly.Location) + "\\";
            try
            {
                // The last argument ends with the AutoUpdate registry value in lower case. If that
                // value is missing, ToString throws, and the catch block starts the same program
                // with the literal text true in its place.
                System.Diagnostics.Process.Start(path + "UpdateApp.exe", "\"Renvovo YouTube to iPad Converter\" \"2\" \"" +
                    "2.6.0" +
                    "\" \"vendor.example\" \"false\"" + regTools.Read("AutoUpdate").ToString().ToLower());
            }
            catch (Exception)
            {
                System.Diagnostics.Process.Start(path + "UpdateApp.exe", "\"Renvovo YouTube to iPad Converter\" \"2\" \"" +
                    "2.6.0" +
                    "\" \"vendor.example\" \"false\"true");
            }

            // Fixes the starting width in code, so it overrides any width set in the markup.
            Width = 530;

            LoadSettings();
            LoadLanguage(language);

            Registration r = new Registration();

            // A missing key becomes an empty string, so IsValid always gets a non-null argument.
            string key = regTools.Read("key") != null ? regTools.Read("key").ToString() : "";
            // A valid key clears GlobalClass.isTrial, which AddYoutubeFile reads to allow more
            // than one download at a time. Otherwise the registration dialog is shown modally, and
            // the constructor does not return until it is closed.
            if (r.IsValid(key))
                GlobalClass.isTrial = false;
            else
                r.ShowDialog();
        }

        /// <summary>
        /// Reads each setting separately, so a missing value only leaves its own default in place.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // A missing SaveTo value makes ToString throw, and the user's documents folder is
                // used instead.
                saveTo = regTools.Read("SaveTo").ToString();
            }
            catch (Exception e1)
            {
                saveTo = regTools.GetMyDocs();
            }

            try
            {
                // If the value is missing, language keeps its current value, which is english at
                // startup.
                language = regTools.Read("Language").ToString();
            }
            catch
            { }

            runAtStartUp = regTools.RunAtStartUpStatus();

            // The cast in this loop requires every context menu entry to be a MenuItem. The entry
            // is found by its header text, so renaming that header in the markup leaves the check
            // mark unset.
            foreach (System.Windows.Controls.MenuItem item in tb.ContextMenu.Items)
            {
                if (item.Header.ToString() == "Run at StartUp")
                    item.IsChecked = runAtStartUp;
            }

            try
            {
                // Convert.ToBoolean accepts True or False in any case. Any other text, or a
                // missing value, throws, and the catch leaves readClipboard at true.
                readClipboard = Convert.ToBoolean(regTools.Read("Clipboard").ToString());
            }
            catch
            { }
        }

        /// <summary>
        /// The native window handle exists only from this point, so the clipboard viewer is
        /// installed here and not in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;

            if (source != null)
            {
                // Install the handler as a clipboard viewer
                installedHandle = source.Handle;
                // SetClipboardViewer puts this window at the head of the chain and returns the
                // window that was there before, or zero if there was none. That handle is the next
                // window, to which the hook forwards clipboard messages.
                viewerHandle = SetClipboardViewer(installedHandle);
                // From here on, every message sent to the window also passes through
                // hwndSourceHook.
                source.AddHook(hwndSourceHook);
            }
        }

        /// <summary>
        /// Win32 message numbers of the clipboard viewer chain: the content-changed notice and the
        /// chain-changed notice.
        /// </summary>
        private const int WM_DRAWCLIPBOARD = 0x0308;
        private const int WM_CHANGECBCHAIN = 0x030D;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetClipboardViewer(IntPtr hWnd);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int ChangeClipboardChain(IntPtr hWnd, IntPtr hWndNext);

        //send a message on hWnd.
        //hWnd = The handle of a window that will receive the message you're sending.
        //wMsg = A Hex value of the message you're sending.
        //wParam = Additionaly information specific to your message.  If not needed set to 0
        //lParam = Additionaly information specific to your message.  If not needed set to 0

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(
             IntPtr hWnd,
             int wMsg,
             IntPtr wParam,
             IntPtr lParam);

        /// <summary>
        /// viewerHandle is the next viewer in the chain and is updated when that viewer leaves.
        /// installedHandle is this window's own handle, which ChangeClipboardChain needs when the
        /// window leaves.
        /// </summary>
        IntPtr viewerHandle = IntPtr.Zero;
        IntPtr installedHandle = IntPtr.Zero;

        /// <summary>
        /// Always returns zero and never sets handled, so WPF still processes both messages after
        /// this hook sees them.
        /// </summary>
        IntPtr hwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_DRAWCLIPBOARD:
                    {
                        //Message telling us the contents of the clipboard has changed, so raise our
                        //ClipboardChanged event.
                        EventArgs e = new EventArgs();
                        // This runs before the message is forwarded, and it can open a modal
                        // dialog, so the next viewer is only notified after that dialog closes.
                        OnClipboardChanged(e);

                        if (viewerHandle != IntPtr.Zero) //If we're not the last item in the chain send the message back to the window handle stored in viewerHandle
                        //If you don't do this you'll break the clipboard viewer chain.
                        {
                            SendMessage(viewerHandle, msg, wParam, lParam);
                        }
                        break;
                    }
                case WM_CHANGECBCHAIN:
                    {
                        // A viewer left the chain: wParam is the window leaving, lParam the one after it.
                        // If it is our next window, lParam becomes the next; otherwise pass the message on.
                        if (wParam == viewerHandle)
                        {
                            viewerHandle = lParam;
                        }
                        else if (viewerHandle != IntPtr.Zero)
                        {
                            SendMessage(viewerHandle, msg, wParam, lParam);
                        }
                        break;
                    }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Any exception, including one from reading the clipboard, is swallowed, so a bad
        /// clipboard read never reaches the message hook.
        /// </summary>
        void OnClipboardChanged(EventArgs clipChange)
        {
            try
            {
                // Only text content is considered, and the readClipboard setting can switch the
                // whole check off.
                if (System.Windows.Clipboard.ContainsData(System.Windows.DataFormats.Text) && readClipboard)
                {
                    var url = (string)System.Windows.Clipboard.GetData(System.Windows.DataFormats.Text);

                    int indexYoutube = -1;
                    try
                    {
                        // A null text makes IndexOf throw; the catch leaves -1, and the test below
                        // then fails.
                        indexYoutube = url.IndexOf("youtube.com");
                    }
                    catch
                    { }

                    if(indexYoutube >= 0 && indexYoutube >= 11 && url.Contains("watch?v="))
                    {
                        // Asks the user first, because any copied link reaches this point;
                        // downloadFile is true only when the user accepts.
                        Messages.DownloadFile dFile = new Messages.DownloadFile();
                        dFile.ShowDialog();

                        if (dFile.downloadFile)
                        {
                            //it's youtube stuff! :)
                            AddYoutubeFile(url);

                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// On the real shutdown the window leaves the clipboard chain by passing its own handle and
        /// the next one, then disposes the tray icon, and cancels the close if the last Win32 error
        /// is non-zero. base.OnClosing raises the Closing event, so Window_Closing runs after this
        /// and can still change e.Cancel.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (needClose)
            {
                ChangeClipboardChain(installedHandle, viewerHandle);
                // Reads the error code left by the most recent platform call on this thread, which
                // is the ChangeClipboardChain call just made.
                int LastErr = Marshal.GetLastWin32Error();

                tb.Dispose();

                if (LastErr == 0)
                    e.Cancel = false;
                else
                    e.Cancel = true;
            }
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Dummy values to ensure that application will terminate
            viewerHandle = IntPtr.Zero;
            // Both handles are cleared once the window is closed, so the hook stops forwarding to
            // the next viewer.
            installedHandle = IntPtr.Zero;
            base.OnClosed(e);
        }


        /// <summary>
        /// While needClose is false the close is cancelled and the window is only hidden, so the
        /// tray icon and running downloads stay alive.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!needClose)
            {
                e.Cancel = true;
                Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // Cancelling a WebClient raises its DownloadFileCompleted with Cancelled set, and
                // the handler added in AddYoutubeFile then deletes the partial file.
                foreach (YoutubeItem item in items)
                    item.Client.CancelAsync();
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Flips the in-memory flag first and then writes the new state to the registry.
        /// </summary>
        private void cmRunAtStartUp_Click(object sender, RoutedEventArgs e)
        {
            runAtStartUp = !runAtStartUp;
            RunAtStartUp(runAtStartUp);
        }

        /// <summary>
        /// The way back from the hidden state that Window_Closing leaves the window in.
        /// </summary>
        private void cmShow_Click(object sender, RoutedEventArgs e)
        {
            Visibility = System.Windows.Visibility.Visible;
        }

        private void cmClose_Click(object sender, RoutedEventArgs e)
        {
            // Must be set before Close so that Window_Closing lets the window really close.
            needClose = true;

            Close();
        }

        /// <summary>
        /// Only cancels the selected download; the list entry and the partial file are removed
        /// later by that download's completed handler.
        /// </summary>
        private void imgDelete_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to remove this file?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    // With nothing selected, SelectedIndex is -1 and ElementAt throws; the empty
                    // catch turns that into no action.
                    items.ElementAt(listViewDownloads.SelectedIndex).Client.CancelAsync();
                }
                catch
                { }
            }
        }

        private void RunAtStartUp(bool runAtStartUp)
        {
            if (runAtStartUp)
                regTools.AddRunAtStartUp();
            else
                regTools.DeleteRunAtStartUp();
        }

        /// <summary>
        /// Shows a splash screen while the video is resolved in the background. On the UI thread it
        /// then creates the folder, settles name clashes, adds the list entry and starts the
        /// download. The video is added only if the same page URL is not already in the list, and
        /// in the trial, only if no other download is running.
        /// </summary>
        private void AddYoutubeFile(string url)
        {
            YoutubeItem first = null;

            try
            {
                // First throws when nothing matches, and the empty catch keeps first null, so null
                // means the exact URL string is not in the list yet.
                first = items.First(info => info.BasicURL == url);
            }
            catch{ }

            if (first == null)
            {
                // The trial allows one download at a time, so any existing entry blocks a new one.
                if (GlobalClass.isTrial && items.Count > 0)
                {
                    MessageBox.Show
                        ("The trial version you are using only allows one download at a time; "+
                        "if you want to enjoy multiple simultaneous downloads, upgrade to the Pro version."
                        , "Renvovo YouTube to iPad Converter", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Hides the how-to text while the list has entries; the completed handler shows it
                // again when the list becomes empty.
                textBlockHowTo.Visibility = System.Windows.Visibility.Hidden;

                // Splasher.Splash must be set before ShowSplash; the splash is closed in
                // RunWorkerCompleted whether the work succeeded or failed.
                BackgroundWorker bckg = new BackgroundWorker();
                Splasher.Splash = new YoutubeProject.Splash.SplashScreen();
                Splasher.ShowSplash();
                bckg.DoWork += (s, o) =>
                {
                    // Network work runs here, off the UI thread. If this call throws, or no Mp4
                    // entry exists so that First below throws, the worker ends with o.Error set
                    // and the error message is shown.
                    IEnumerable<VideoInfo> videoInfos = DownloadUrlResolver.GetDownloadUrls(url);

                    /*
                     * Select the first .mp4 download with the highest resolution.
                     */
                    VideoInfo video = videoInfos
                        .Where(info => info.VideoType == VideoType.Mp4)
                        .OrderByDescending(info => info.Resolution)
                        .First();

                    // Replaces invalid file-name characters, because the title becomes part of the
                    // target path.
                    video.Title = ToFileName(video.Title);

                    // Dispatcher.Invoke blocks the worker until this block, including any
                    // file-clash dialogs, has finished on the UI thread, so the splash stays up
                    // until then.
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                    {
                        // The save folder is created before the existence check and the download,
                        // so a deleted or new folder still works.
                        CheckFromFolder();
                        // Passed by ref so that a new name chosen in the clash dialog changes
                        // video.Title, which is then used for the list entry and the target path.
                        bool download = CheckFromFile(ref  video);

                        if (download)
                        {
                            // The client carries the page URL, and the completed handler uses it
                            // to find this download's list entry.
                            MyWebClient client = new MyWebClient(url);
                            string folder = saveTo;

                            // Status text stays Preparing until the first progress event replaces
                            // it with a percentage.
                            YoutubeItem item = new YoutubeItem(video.Title, video.DownloadUrl, "Preparing", client, url, video.VideoExtension);

                            client.DownloadFileCompleted += (s1, e) =>
                            {
                                // Duplicate page URLs are refused when a video is added, so this
                                // lookup finds exactly this download's entry.
                                YoutubeItem removeItem = items.First(info => info.BasicURL == (s1 as MyWebClient).basicURL);
                                // folder is the save folder when the download started, so a later
                                // change in the settings doesn't move the partial file's path.
                                // A failed download is deleted like a cancelled one, and reported.
                                if (e.Cancelled || e.Error != null)
                                {
                                    // Rebuilds the target path from the entry's name and
                                    // extension, the same parts used for the download target.
                                    System.IO.File.Delete(folder + removeItem.Name + removeItem.Extension);
                                    if (!e.Cancelled)
                                        MessageBox.Show("Download failed: " + e.Error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                                else
                                {
                                    // The balloon stays for 10000 ms, which is ten seconds.
                                    PopUpWindowNotification p1 = new PopUpWindowNotification(video.Title, folder);
                                    tb.ShowCustomBalloon(p1, PopupAnimation.Slide, 10000);
                                }

                                // The entry leaves the list in every outcome: success, cancel or
                                // error.
                                items.Remove(removeItem);

                                if (items.Count <= 0)
                                    textBlockHowTo.Visibility = System.Windows.Visibility.Visible;
                            };

                            client.DownloadProgressChanged += (s1, e) =>
                            {
                                // Doubles are used to avoid integer division. For example,
                                // 2,500,000 of 10,000,000 bytes gives 25 and shows 25%; 99.9 is
                                // truncated and shows 99%.
                                double received = e.BytesReceived;
                                double total = e.TotalBytesToReceive;
                                double percent = (received / total) * 100;
                                item.Progress = Math.Truncate(percent).ToString() + "%";
                            };

                            // Added after both handlers are attached and before the download
                            // starts, so the completed handler can always find the entry.
                            items.Add(item);

                            //mp4 parameter
                            client.DownloadFileAsync(new Uri(video.DownloadUrl), folder + video.Title + video.VideoExtension);
                        }
                    }));
                };
                // Runs whether the worker succeeded or threw; the error message appears only when
                // o.Error is set.
                bckg.RunWorkerCompleted += (s, o) =>
                    {
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                            {
                                Splasher.CloseSplash();
                                if (o.Error != null)
                                    MessageBox.Show("The video can't be downloaded!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            }));

                    };

                bckg.RunWorkerAsync();
            }
            else
            {
                // Reached when the same page URL string is already in the list.
                MessageBox.Show("File already exist on list!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Returns true when the download should go ahead and false when it should be skipped. If
        /// no file has the name, it returns true without asking; if the user closes the dialog
        /// without a choice, it returns false; choosing replace returns true, and the old file is
        /// overwritten.
        /// </summary>
        private bool CheckFromFile(ref VideoInfo item)
        {
            if (System.IO.File.Exists(saveTo + item.Title + item.VideoExtension))
            {
                Messages.FileAlreadyExists fileExists = new Messages.FileAlreadyExists(item.Title);
                fileExists.ShowDialog();

                if (fileExists.doModification)
                {
                    if (fileExists.replace)
                    {
                        return true;
                    }
                    else
                    {
                        // Rename loop: each pass takes the name typed in the dialog. If that name
                        // is free, the method returns true; if it is taken, a new dialog opens for
                        // it. Closing a later dialog without a choice ends the loop with false.
                        while (fileExists.doModification)
                        {
                            if (!fileExists.replace)
                                item.Title = fileExists.NameFile;
                            else
                                return true;


                            // The new name is checked in the same folder, saveTo, that the
                            // download will use.
                            if (System.IO.File.Exists(saveTo + item.Title + item.VideoExtension))
                            {
                                item.Title = fileExists.NameFile;
                                fileExists = new Messages.FileAlreadyExists(item.Title);
                                fileExists.ShowDialog();
                            }
                            else
                            {
                                return true;
                            }
                        }
                        return false;
                    }
                }
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// CreateDirectory also creates any missing parent folders.
        /// </summary>
        private void CheckFromFolder()
        {
            if (!Directory.Exists(saveTo))
                Directory.CreateDirectory(saveTo);
        }

        /// <summary>
        /// Null passes through unchanged. Each invalid character becomes an underscore, so A/B: C?
        /// becomes A_B_ C_.
        /// </summary>
        private static string ToFileName(string title)
        {
            if (title == null)
                return title;

            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                title = title.Replace(c, '_');

            return title;
        }

        /// <summary>
        /// The app-data path is joined directly with lang, so GetMyAppData must return a path
        /// ending in a separator. If the language file cannot be read in either encoding, the
        /// message box is shown and the method returns early.
        /// </summary>
        private void LoadLanguage(string language)
        {
            var doc = new XmlDocument();
            try
            {
                // Files that XmlDocument.Load rejects are read again as ISO-8859-1 text. If both
                // reads fail, an error is shown and the texts are left as they are.
                doc.Load(regTools.GetMyAppData() + "lang\\" + language + ".xml");
            }
            catch (Exception e)
            {
                try
                {
                    var enc = System.Text.Encoding.GetEncoding("iso-8859-1");
                    string lineread = System.IO.File.ReadAllText(regTools.GetMyAppData() + "lang/" + language + ".xml", enc);
                    doc.LoadXml(lineread);
                }
                catch (Exception e2)
                {
                    MessageBox.Show("Language file can't be loaded!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            // Each lookup takes the first element with that tag name. A missing tag makes x[0]
            // null and InnerText throw, so every tag used below must be present in each language
            // file.
            XmlNodeList x = doc.GetElementsByTagName("imgOpenFolder");
            imgOpenFolder.ToolTip = x[0].InnerText;

            x = doc.GetElementsByTagName("settings");
            imgSettings.ToolTip = x[0].InnerText;

            x = doc.GetElementsByTagName("imgHelp");
            imgHelp.ToolTip = x[0].InnerText;

            x = doc.GetElementsByTagName("imgDownload");
            imgDownload.ToolTip = x[0].InnerText;

            // One localized label serves as the prefix of the four social-link tooltips, each with
            // its service name appended.
            x = doc.GetElementsByTagName("labelFollow");
            imgFacebook.ToolTip = x[0].InnerText + " Facebook";
            imgTwitter.ToolTip = x[0].InnerText + " Twitter";
            imgGooglePlus.ToolTip = x[0].InnerText + " GooglePlus";
            imgYoutube.ToolTip = x[0].InnerText + " Youtube";

            x = doc.GetElementsByTagName("imgAbout");
            imgContactUS.ToolTip = x[0].InnerText;

            // The how-to text is built from five labels joined by blank lines, with none after the
            // last one.
            x = doc.GetElementsByTagName("labelListView");
            textBlockHowTo.Text = x[0].InnerText + Environment.NewLine + Environment.NewLine;

            x = doc.GetElementsByTagName("labelListView1");
            textBlockHowTo.Text += x[0].InnerText + Environment.NewLine + Environment.NewLine;

            x = doc.GetElementsByTagName("labelListView2");
            textBlockHowTo.Text += x[0].InnerText + Environment.NewLine + Environment.NewLine;

            x = doc.GetElementsByTagName("labelListView3");
            textBlockHowTo.Text += x[0].InnerText + Environment.NewLine + Environment.NewLine;

            x = doc.GetElementsByTagName("labelListView4");
            textBlockHowTo.Text += x[0].InnerText;
        }

        /// <summary>
        /// Opens the save folder through the shell; any failure, such as a missing folder, is
        /// ignored.
        /// </summary>
        private void imgOpenFolder_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(saveTo);
            }
            catch { }
        }

        /// <summary>
        /// These steps run however the settings dialog was closed. The new path gets a trailing
        /// separator because file names are appended to saveTo directly.
        /// </summary>
        private void imgSettings_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SettingsWindow settings = new SettingsWindow();
            settings.ShowDialog();

            saveTo = settings.SavePath + "\\";
            LoadLanguage(language = settings.language);

            try
            {
                // Unlike in LoadSettings, the raw object is converted here, and Convert.ToBoolean
                // maps a null value to false instead of throwing.
                readClipboard = Convert.ToBoolean(regTools.Read("Clipboard"));
            }
            catch
            { }
        }

        /// <summary>
        /// The help file name depends on the current language, as help_ followed by the language
        /// name and .chm; any failure to start it shows a not-found message.
        /// </summary>
        private void imgHelp_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(regTools.GetMyAppData() + "help_" + language + ".chm");
            }
            catch (Exception exe)
            {
                MessageBox.Show("File not found!","Error",MessageBoxButton.OK,MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Uses the same URL test as the clipboard path, but adds the video without a confirmation
        /// dialog.
        /// </summary>
        private void imgDownload_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string url = textBoxURL.Text;

            int indexYoutube = -1;
            try
            {
                indexYoutube = url.IndexOf("youtube.com");
            }
            catch
            { }

            if (indexYoutube >= 0 && indexYoutube >= 11 && url.Contains("watch?v="))
            {
                AddYoutubeFile(url);
            }
        }

        /// <summary>
        /// Opens the contact dialog modally.
        /// </summary>
        private void imgContactUS_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ContactUS cUS = new ContactUS();
            cUS.ShowDialog();
        }

        /// <summary>
        /// Opens the page through the shell's default handler; if that throws, it retries by
        /// starting iexplore with the same address. The three social handlers below follow the same
        /// pattern.
        /// </summary>
        private void imgYoutube_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.youtube.com/user/ExampleVendor");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "http://www.youtube.com/user/ExampleVendor"));
            }
        }

        private void imgGooglePlus_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://plus.google.com/000000000000000000000");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "https://plus.google.com/000000000000000000000"));
            }
        }

        private void imgTwitter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://twitter.com/ExampleVendor");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "https://twitter.com/ExampleVendor"));
            }
        }

        private void imgFacebook_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.facebook.com/pages/ExampleVendor/000000000000000");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("iexplore", "http://www.facebook.com/pages/ExampleVendor/000000000000000"));
            }
        }

        /// <summary>
        /// Each MouseEnter handler loads the on image and each MouseLeave handler loads the off
        /// image, from the application's embedded resources through a pack URI. A new decoder is
        /// made on every hover, and Frames[0] is its only image.
        /// </summary>
        private void imgOpenFolder_MouseEnter(object sender, MouseEventArgs e)
        {
            imgOpenFolder.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/open-folder-on-50x50.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgOpenFolder_MouseLeave(object sender, MouseEventArgs e)
        {
            imgOpenFolder.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/open-folder-off-50x50.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgSettings_MouseEnter(object sender, MouseEventArgs e)
        {
            imgSettings.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/settings-on-50x50.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgSettings_MouseLeave(object sender, MouseEventArgs e)
        {
            imgSettings.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/settings-off-50x50.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        /// <summary>
        /// The help images use the 100x100 files, while the open-folder and settings images use the
        /// 50x50 ones.
        /// </summary>
        private void imgHelp_MouseEnter(object sender, MouseEventArgs e)
        {
            imgHelp.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/help-on-100x100.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgHelp_MouseLeave(object sender, MouseEventArgs e)
        {
            imgHelp.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/help-off-100x100.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        /// <summary>
        /// The download button images are the 150x150 files, the same size as the registration
        /// button images.
        /// </summary>
        private void imgDownload_MouseEnter(object sender, MouseEventArgs e)
        {
            imgDownload.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/download-on-150x150.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgDownload_MouseLeave(object sender, MouseEventArgs e)
        {
            imgDownload.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/download-off-150x150.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgFacebook_MouseEnter(object sender, MouseEventArgs e)
        {
            imgFacebook.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/facebook-100x100-on.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgFacebook_MouseLeave(object sender, MouseEventArgs e)
        {
            imgFacebook.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/facebook-100x100-off.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgTwitter_MouseEnter(object sender, MouseEventArgs e)
        {
            imgTwitter.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/twitter-100x100-on.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgTwitter_MouseLeave(object sender, MouseEventArgs e)
        {
            imgTwitter.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/twitter-100x100-off.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgGooglePlus_MouseEnter(object sender, MouseEventArgs e)
        {
            imgGooglePlus.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                    new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/google-plus-100x100-on.png"),
                    System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                    System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgGooglePlus_MouseLeave(object sender, MouseEventArgs e)
        {
            imgGooglePlus.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/google-plus-100x100-off.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgYoutube_MouseEnter(object sender, MouseEventArgs e)
        {
            imgYoutube.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/youtube-100x100-on.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgYoutube_MouseLeave(object sender, MouseEventArgs e)
        {
            imgYoutube.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/youtube-100x100-off.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgContactUS_MouseEnter(object sender, MouseEventArgs e)
        {
            imgContactUS.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/contact-100x100-on.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgContactUS_MouseLeave(object sender, MouseEventArgs e)
        {
            imgContactUS.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/contact-100x100-off.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        /// <summary>
        /// Hover images for the registration button, which uses the buy image pair.
        /// </summary>
        private void imgReg_MouseEnter_1(object sender, MouseEventArgs e)
        {
            imgReg.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                    new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/buy-on-150x150.png"),
                    System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                    System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        private void imgReg_MouseLeave_1(object sender, MouseEventArgs e)
        {
            imgReg.Source = new System.Windows.Media.Imaging.PngBitmapDecoder(
                     new Uri("pack://application:,,,/Renvovo YouTube to iPad Converter;component/images/buy-off-150x150.png"),
                     System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat,
                     System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
        }

        /// <summary>
        /// Opens the same registration dialog the constructor shows for an invalid key; this
        /// handler does not change GlobalClass.isTrial itself.
        /// </summary>
        private void imgReg_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            Registration r = new Registration();
            r.ShowDialog();
        }
    }
}

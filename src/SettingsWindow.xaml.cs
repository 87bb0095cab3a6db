using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace YoutubeProject
{
    /// <summary>
    /// Shows the stored settings, with MainWindow's defaults where none is stored. OK stores them;
    /// Cancel or the close box stores nothing.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        private RegistryTools regTools = new RegistryTools();

        /// <summary>
        /// The language file's name without ".xml".
        /// </summary>
        public string language;

        public SettingsWindow()
        {
            InitializeComponent();

            SavePath = (regTools.Read("SaveTo") ?? regTools.GetMyDocs()).ToString().TrimEnd('\\');
            language = (regTools.Read("Language") ?? "english").ToString();

            textBoxSavePath.Text = SavePath;
            comboBoxLanguage.ItemsSource = Directory.GetFiles(regTools.GetMyAppData() + "lang", "*.xml")
                .Select(file => Path.GetFileNameWithoutExtension(file));
            comboBoxLanguage.SelectedItem = language;
            checkBoxClipboard.IsChecked = Convert.ToBoolean(regTools.Read("Clipboard") ?? true);
            checkBoxAutoUpdate.IsChecked = Convert.ToBoolean(regTools.Read("AutoUpdate") ?? true);
        }

        /// <summary>
        /// The download folder, without a trailing backslash.
        /// </summary>
        public string SavePath { get; private set; }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            SavePath = textBoxSavePath.Text.TrimEnd('\\');
            language = (string)comboBoxLanguage.SelectedItem ?? language;

            regTools.Write("SaveTo", SavePath + "\\");
            regTools.Write("Language", language);
            regTools.Write("Clipboard", checkBoxClipboard.IsChecked == true);
            regTools.Write("AutoUpdate", checkBoxAutoUpdate.IsChecked == true);

            Close();
        }
    }
}

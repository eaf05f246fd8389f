/*
 * A WPF window that lists images from a configured WallpaperFolder and applies the chosen one as
 * the desktop wallpaper, with a chosen style and background color. The constructor reads a central
 * config path from HKLM and merges its appSettings into the local config. It then checks wallpaper
 * policies and folder access, ending the process with a message on fatal problems and otherwise
 * showing a warning icon with details. It also measures the primary screen in pixels and works out
 * its aspect label, which GetImageListItems uses to filter images; a display change reruns both
 * steps. Each list entry is linked to its imageListItem by the number in its "itemN" name, and the
 * selection, Apply and preview handlers rely on that link.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace SetBackground
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// One entry per file from the last scan, indexed by the number in each ListBoxItem's name
        /// ("item3" maps to index 3). Entries filtered out of the visible list stay here, so those
        /// numbers remain valid.
        /// </summary>
        private imageListItem[] imageListItems = new imageListItem[] { };
        /// <summary>
        /// Mirrors WPStyle.SelectedIndex; the WPStyle handlers set it and use it to decide whether
        /// the color picker is enabled.
        /// </summary>
        public static int selectedStyle = 0;
        /// <summary>
        /// Display scaling as a whole percent, e.g. a factor of 1.25 is stored as 125; set in the
        /// constructor and again in UpdateDisplayNumbers.
        /// </summary>
        public static int Scale = 0;
        public static int dpiOnBoot = 0;
        /// <summary>
        /// DpiX divided by 96, e.g. 144 DPI gives 1.5.
        /// </summary>
        public static double dpiscaleOnBoot = 0;

        /// <summary>
        /// Background color passed to Wallpaper.Set. It starts as black and changes only in the
        /// BGColor handlers, so it keeps its last value while the picker is disabled.
        /// </summary>
        public static System.Windows.Media.Color BGColorChoosen = System.Windows.Media.Colors.Black;

        /// <summary>
        /// Order matters here: the central config is read and merged before InitializeComponent, so
        /// SetStrings and later appSettings lookups see the merged values. Any failure in these
        /// checks shows a message and ends the process.
        /// </summary>
        public MainWindow()
        {
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            Configuration assemblyConfig = null;
            string assemblyPath = null;
            try
            {
                // The path is lowercased before Replace, so ".exe.config" matches in any casing;
                // the result is the exe path, and OpenExeConfiguration appends ".config" to it
                // itself. A missing key or value throws and lands in the catch below.
                assemblyPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SetBackground", false).GetValue("ConfigPath").ToString().ToLower().Replace(".exe.config", ".exe");
            }
            catch { MessageBox.Show("Error while getting registry value."); Application.Current.Shutdown(); Environment.Exit(-1); }
            if (!File.Exists(assemblyPath)) { MessageBox.Show(assemblyPath + ".config was not found"); Application.Current.Shutdown(); Environment.Exit(-1); }

            assemblyConfig = ConfigurationManager.OpenExeConfiguration(assemblyPath);
            // HasFile is false when no .config sits next to that exe path.
            if (!assemblyConfig.HasFile)
            {
                MessageBox.Show(".exe.Config file was not found in the expected folder.","Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                Environment.Exit(1);
            }

            // Copy missing settings from the configured exe.config into the local config and update values that differ.
            Configuration localConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConfigurationManager.RefreshSection("appSettings");
            // Makes the local config a superset of the central one: missing keys are added and
            // differing values are overwritten with the central value. Keys that exist only
            // locally are left alone.
            foreach (var k in assemblyConfig.AppSettings.Settings.AllKeys)
            {
                if (localConfig.AppSettings.Settings[k.ToString()] == null)
                {
                    string sValue = assemblyConfig.AppSettings.Settings[k].Value;
                    localConfig.AppSettings.Settings.Add(k, sValue);
                    // Each change is saved and the section refreshed at once, so
                    // ConfigurationManager.AppSettings returns the new value on later reads.
                    localConfig.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                }
                else if (localConfig.AppSettings.Settings[k.ToString()].Value  != assemblyConfig.AppSettings.Settings[k.ToString()].Value)
                {
                    localConfig.AppSettings.Settings[k.ToString()].Value = assemblyConfig.AppSettings.Settings[k.ToString()].Value;
                    localConfig.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                }
            }



            InitializeComponent();

            // Runs after the merge because it reads WallpaperFolder from the local config and may
            // end the process; it returns null only on those exit paths.
            List<string> writableFolders = CheckSafeFolders();

            // An empty string means no policy warning; a policy that forces a wallpaper ends the
            // process inside this call.
            string GPOVerify = CheckGPOs();
            // Unless IgnoreACLWarning is "true" in any casing, policy and write-access findings
            // are gathered into WarningImg's tooltip.
            if (ConfigurationManager.AppSettings["IgnoreACLWarning"].ToLower() != "true")
            {

                if (GPOVerify != "")
                {
                    WarningImg.ToolTip = GPOVerify + Environment.NewLine;
                }



                // Appends the writable folders after any policy text and shows the warning icon.
                if (writableFolders != null  && writableFolders.Count > 0)
                {


                    var warningIcon = new BitmapImage();
                    warningIcon.BeginInit();
#pragma warning disable IDE1006 
                    warningIcon.UriSource = new Uri("pack://application:,,,/Resources/pngsquare.com.ico", UriKind.Absolute);
#pragma warning restore IDE1006 
                    warningIcon.EndInit();
                    WarningImg.Source = warningIcon;
                    WarningImg.Visibility = Visibility.Visible;
                    WarningImg.IsEnabled = true;

                    string WarningFiles = string.Join(Environment.NewLine, writableFolders);
                    WarningImg.ToolTip += "Warning,the current user has write access to:" + Environment.NewLine + WarningFiles.ToLower();
                }

                // Shows the icon whenever the tooltip holds any text, which also covers the case
                // where only the policy warning was set.
                if (WarningImg.ToolTip.ToString() != "")
                {
                    var warningIcon = new BitmapImage();
                    warningIcon.BeginInit();
#pragma warning disable IDE1006 
                    warningIcon.UriSource = new Uri("pack://application:,,,/Resources/pngsquare.com.ico", UriKind.Absolute);
#pragma warning restore IDE1006 
                    warningIcon.EndInit();
                    WarningImg.Source = warningIcon;
                    WarningImg.Visibility = Visibility.Visible;
                    WarningImg.IsEnabled = true;
                }

            }

                
            // Overwrites the Content of any control whose Uid matches an appSettings key with that
            // setting's value.
            SetStrings();


            // PrimaryScreenWidth and PrimaryScreenHeight are in WPF device-independent units, so
            // they are multiplied by the scale factor below to get pixels.
            double ScreenW = SystemParameters.PrimaryScreenWidth;
            double ScreenH = SystemParameters.PrimaryScreenHeight;
            System.Drawing.Graphics screenGraphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            dpiOnBoot = (int)screenGraphics.DpiX;
            dpiscaleOnBoot = screenGraphics.DpiX/96;
            screenGraphics.Dispose();

            // scale


            float scale = DPI.scaling();
            // E.g. a factor of 1.5 gives "150", and a screen reported as 1280x720 units becomes
            // 1920x1080 pixels.
            string SScale = ((int)Math.Round(scale * 100)).ToString();
            Scale = (int)Math.Round(scale * 100);

            int intScreenW = (int)Math.Round(ScreenW * scale);
            int intScreenH = (int)Math.Round(ScreenH * scale);

            // Arguments go in as height first, then width.
            string AspectRatio = GetAspectRatio(intScreenH, intScreenW);


            ScreenRes_Value.Content = intScreenW + "x" + intScreenH +" ("+ SScale +"%)";

            // This text is also what GetImageListItems compares each image's Scale against when
            // filtering.
            ScreenAspect_Value.Content = AspectRatio;


        }
        /// <summary>
        /// Reduces width:height by their greatest common divisor, then snaps decimals near 16:10
        /// and 16:9 to those names. For example, 1920x1080 has a gcd of 120 and gives "16:9", while
        /// 1440x900 has a gcd of 180 and gives "8:5", which is renamed "16:10".
        /// </summary>
        public static string GetAspectRatio(int Height, int Width)
        {
            double DecimalAspect = Math.Round((double)Width / Height, 2);
            int gcd =  GetGreatestCommonDivisor(Height, Width);
            string Aspect = string.Format("{1}:{0}", Height / gcd, Width / gcd);

            if (Aspect == "8:5") { Aspect = "16:10"; }
            if (DecimalAspect > 1.58 && DecimalAspect < 1.62) // 16:10 is 1.6
            {
                Aspect = "16:10";
            }

            // E.g. 1366x768 reduces to 683:384, but its decimal of 1.78 falls in this range, so it
            // becomes "16:9".
            if (DecimalAspect > 1.76 && DecimalAspect < 1.79) // 16:9 is about 1.78
            {
                Aspect = "16:9";
            }
            // Only digits are counted, so any ratio with five or more digits that was not snapped
            // above, such as 683:384, becomes "0:0". A ratio like 64:27 (2560x1080, four digits)
            // is kept.
            if (Aspect.Replace(":","").Count() > 4) // Unusual ratios are reported as 0:0
            {
                Aspect = "0:0";
            }

            return Aspect;        
        }

        /// <summary>
        /// Casts the combo index straight to Wallpaper.Style, so WPStyle's item order must match
        /// that enum's order.
        /// </summary>
        internal void SetWallpaper(Uri ImagePath)
        {
            Wallpaper.Style style = (Wallpaper.Style)WPStyle.SelectedIndex;
            Wallpaper.Set(ImagePath, style ,BGColorChoosen);
        }
        internal bool RegKeyExists(RegistryKey Parent, string SubKeyName)
        {
            // Exact, case-sensitive match against the names of Parent's direct subkeys.
            return Parent.GetSubKeyNames().Contains(SubKeyName);
        }
        /// <summary>
        /// Returns "" when no warning applies. Any exception, such as a null key from OpenSubKey
        /// when Policies is missing, is caught and reported, and also yields "".
        /// </summary>
        internal string CheckGPOs()
        {
            string GPOWarning = "" ;
            try { 
            RegistryKey currentUserKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            RegistryKey policiesKey = currentUserKey.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies");

                if (RegKeyExists(policiesKey, "System"))
                {
                    // A "wallpaper" value under Policies\System enforces a wallpaper, so setting one has no effect.
                    if (policiesKey.OpenSubKey("System").GetValueNames().Contains("wallpaper", StringComparer.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("There's a policy enforcing a specific wallpaper." + Environment.NewLine + "(HKEY_CURRENT_USER\\Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System\\Wallpaper)", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        Application.Current.Shutdown();
                        Environment.Exit(1);
                        // Environment.Exit does not return, so callers never receive this null.
                        return null;
                    }
                }

                if (RegKeyExists(policiesKey, "ActiveDesktop"))
                {
                    object noChangingWallpaper = policiesKey.OpenSubKey("ActiveDesktop").GetValue("NoChangingWallPaper");



                    // Only a boxed integer 1, which is how a REG_DWORD of 1 comes back, counts as
                    // the lock. A missing value, another number or a string "1" produces the
                    // warning.
                    if (noChangingWallpaper == null || !noChangingWallpaper.Equals(1))
                    {
                        GPOWarning = "The current policy allows users to set the wallpaper.";
                    }
                }



            }
            catch { MessageBox.Show("Error while getting policy value."); }
            return GPOWarning;

        }
        public List<string> CheckSafeFolders()
        {
            string centralConfigPath;
            // This read has no try; the constructor has already ended the process if the value is
            // missing.
            centralConfigPath = Registry.LocalMachine.OpenSubKey("SOFTWARE\\SetBackground", false).GetValue("ConfigPath").ToString().ToLower();
            Configuration localConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The folder that holds the central config; if the user can write there, it is listed
            // in the warning.
            DirectoryInfo centralConfigDir = new FileInfo(centralConfigPath).Directory;
            List<string> writableDirs = new List<string>();
            UserSecurity security = new UserSecurity();

            if (security.HasAccess(centralConfigDir, FileSystemRights.Write))
            {
                writableDirs.Add(centralConfigDir.FullName);
            }
            // A missing local config ends the process with exit code 1.
            if (!localConfig.HasFile)
            {
                MessageBox.Show(".exe.Config file was not found in the expected folder.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                Environment.Exit(1);
                return null;
            }

            // Reads the merged local value, so a WallpaperFolder set centrally is the one that
            // gets checked.
            string WallpaperFolderValue = localConfig.AppSettings.Settings["WallpaperFolder"].Value;

            DirectoryInfo WPinfo = new DirectoryInfo(WallpaperFolderValue);
            if (!WPinfo.Exists)
            {
                MessageBox.Show(WallpaperFolderValue + " does not exist", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                Environment.Exit(1);
                return null;
            }


            bool hasWriteAccess = security.HasAccess(WPinfo, FileSystemRights.Write);



            // Without read access the process ends with exit code 2; write access is recorded only
            // after this check passes.
            if (!security.HasAccess(WPinfo, FileSystemRights.Read))
            {
                MessageBox.Show("The current user doesn't have read access to WallpaperFolder: " + WallpaperFolderValue, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                Environment.Exit(2);
            }

            if (hasWriteAccess)
            {
                writableDirs.Add(WallpaperFolderValue);
            }

            return writableDirs;
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first UIElement whose Uid equals
        /// uid, checking each child before descending into it. Children that are not UIElements are
        /// skipped entirely, and a miss returns null.
        /// </summary>
        public static UIElement FindUid(DependencyObject parent, string uid)
        {
            int childCount = VisualTreeHelper.GetChildrenCount(parent);
            if (childCount == 0) { return null; }

            for (int index = 0; index < childCount; index++)
            {
                UIElement element = VisualTreeHelper.GetChild(parent, index) as UIElement;
                if (element != null)
                {
                    if (element.Uid == uid) { return element; }

                    element = FindUid(element, uid);
                    if (element != null) { return element; }
                }
            }
            return null;
        }

        /// <summary>
        /// Treats every appSettings key as a Uid: a control with that Uid inside grid gets the
        /// setting's value as its Content. A matched control must have a Name that grid.FindName
        /// resolves to a ContentControl.
        /// </summary>
        internal void SetStrings()
        {
            Configuration localConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConfigurationManager.RefreshSection("appSettings");
            foreach (string key in localConfig.AppSettings.Settings.AllKeys)
            {
                Control control = FindUid(grid, key.ToString()) as Control;
                if (control != null)
                {
                    ContentControl contentControl = grid.FindName(control.Name) as ContentControl;
                    string text = localConfig.AppSettings.Settings[key].Value;
                    contentControl.Content = text;
                }
            }
        }

        private void ImageListBox_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Maps the selected ListBoxItem back to imageListItems through the number in its name; a
        /// name that does not parse gives ID 0.
        /// </summary>
        private void ImageListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            object SelectedItemDetailed = ((ListBox)sender).SelectedItem;
            if (SelectedItemDetailed != null)
            {
                Int32.TryParse(((ListBoxItem)SelectedItemDetailed).Name.Replace("item", ""), out int ID);
                var n = imageListItems[ID];
                n.Imageinfo.TryGetValue("PixelHeight", out string h);
                n.Imageinfo.TryGetValue("PixelWidth", out string w);
                // Pixel sizes are stored as text, so only the part before the current culture's
                // decimal separator is kept, e.g. "1920.0" becomes "1920" where the separator is
                // '.'.
                char separator = Convert.ToChar(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                h = h.Split(new char[] { separator }).First();
                w = w.Split(new char[] { separator }).First();
                ImgAspect_Value.Content = n.Scale;
                ImgRes_Value.Content = w + "x" + h;
                // Apply is enabled only while a selection exists, which BtnApply_Click relies on.
                BtnApply.IsEnabled = true;
            }
            else
            {
                BtnApply.IsEnabled = false;
            }


        }


        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // The first fill follows the checkbox: unchecked shows only images that match the
            // screen aspect.
            GetImageListItems(CheckIgnoreScale.IsChecked == true);
        }
        /// <summary>
        /// Runs one Directory.GetFiles call per filter with "*" prepended, so results are grouped
        /// in filter order. A pattern like "*png" matches any name ending in png.
        /// </summary>
        public static string[] GetFilesFrom(String searchFolder, string[] filters, bool isRecursive)
        {
            List<String> filesFound = new List<String>();
            var searchOption = isRecursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (var filter in filters)
            {
                filesFound.AddRange(Directory.GetFiles(searchFolder, String.Format("*{0}", filter), searchOption));
            }
            return filesFound.ToArray();
        }

        /// <summary>
        /// Euclid's algorithm, e.g. (1080, 1920) → (1920, 1080) → (1080, 840) → (840, 240) → (240,
        /// 120) → (120, 0) returns 120.
        /// </summary>
        private static int GetGreatestCommonDivisor(int a, int b)
        {
            if (b == 0)
            {
                return a;
            }
            return MainWindow.GetGreatestCommonDivisor(b, a % b);
        }

        public void GetImageListItems(bool ShowAllPictures)
        {
            ImageListBox.Items.Clear();
            ImageListBox.Items.Refresh();
            // Read through ConfigurationManager, which sees the merged, refreshed settings.
            string WallpapersFolder = System.Configuration.ConfigurationManager.AppSettings["WallpaperFolder"];
            string[] filters = { "jpg", "jpeg", "png", "gif", "tiff", "bmp","svg" };
            string[] files = GetFilesFrom(WallpapersFolder, filters, false);
            int i = 0;

            // An empty folder ends the process with exit code 3.
            if (files == null || files.Count() == 0)
            {
                MessageBox.Show("No images found in WallpaperFolder: " + WallpapersFolder, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
                Environment.Exit(3);


            }            
            foreach (string FilePath in files)
            {
                // The ListBoxItem gets the same "item"+i name so the handlers can recover index i.
                imageListItem item = new imageListItem("item"+i, FilePath);
                ListBoxItem listBoxItem = new ListBoxItem();
                listBoxItem.MouseDoubleClick += this.ListItem_MouseDoubleClick;
                listBoxItem.Name = "item" + i;
                listBoxItem.Content = item.Thumbnail;
                ImageListBox.Items.Add(listBoxItem);
                // Resizing to i + 1 from i = 0 trims any entries left from an earlier, longer
                // scan, so the array always matches the current files.
                Array.Resize(ref imageListItems, i + 1);
                imageListItems[i] = item;
                i++;

                // A mismatching item is removed from the ListBox only after it has been stored in
                // the array, so the remaining names still index the array correctly.
                if (ShowAllPictures == false && item.Scale != ScreenAspect_Value.Content.ToString())
                {
                    ImageListBox.Items.Remove(listBoxItem);
                }
            }
        }
        internal imageListItem ListBoxToImageListItem(ListBoxItem boxItem)
        {


            return null;
        }



        /// <summary>
        /// Uses the selected entry's stored UriSource; the dialog title is the text after its last
        /// '/', and the question text comes from SetWallpaperQuestion. The wallpaper is set only on
        /// Yes.
        /// </summary>
        private void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            string SetWallpaper_Text = System.Configuration.ConfigurationManager.AppSettings["SetWallpaperQuestion"];
            Int32.TryParse(((ListBoxItem)ImageListBox.SelectedItem).Name.Replace("item", ""), out int ID);
            var n = imageListItems[ID];
            if (n.Imageinfo.TryGetValue("UriSource", out string FilePath))
            {
                string[] FilePathSplit = FilePath.Split(new char[] { '/' });
                if (MessageBox.Show(SetWallpaper_Text, FilePathSplit.Last(), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Uri.TryCreate(null,FilePath, out Uri SelectedPictureURI);
                    SetWallpaper(SelectedPictureURI);
                }
            }
        }
        private void CheckIgnoreScale_Checked(object sender, RoutedEventArgs e)
        {
            // Rebuilds the list with every image, ignoring aspect.
            GetImageListItems(true);
        }

        private void CheckIgnoreScale_Unchecked(object sender, RoutedEventArgs e)
        {
            // Rebuilds the list with only images whose aspect matches the screen label.
            GetImageListItems(false);
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void ListItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var imgBox = ((Image)((ListBoxItem)sender).Content);
            string SelectedPicture = imgBox.Source.ToString().Replace("file:///","");
            FullscreenPreview FSPreview = new FullscreenPreview(SelectedPicture) { ShowActivated = true };
            FSPreview.Activate();
            FSPreview.Topmost = true;
            FSPreview.Show();
            FSPreview.Focusable = true;
            FSPreview.Focus();
            FSPreview.Activate();


            // After the preview opens, the list is rebuilt with the current filter state.
            GetImageListItems(CheckIgnoreScale.IsChecked == true);
            GC.Collect();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Calls DragMove on any left-button press the content does not handle, so the window
            // can be dragged by its body.
            this.DragMove();
        }

        private void WPStyle_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow.selectedStyle = ((ComboBox)sender).SelectedIndex;

        }
        private void WPStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MainWindow.selectedStyle = ((ComboBox)sender).SelectedIndex;

            // Stretch, Fill and Tile fill the whole screen, so the color picker is disabled for
            // them and enabled for every other style.
            int[] wpNeedsNoColor = new int[] { (int)Wallpaper.Style.Stretch, (int)Wallpaper.Style.Fill, (int)Wallpaper.Style.Tile };
            // BGColor can still be null if this fires while the XAML is loading, before the field
            // is connected.
            if (BGColor != null)
            {
                BGColor.IsEnabled = true;
                if (wpNeedsNoColor.Contains(MainWindow.selectedStyle))
                {
                    BGColor.IsEnabled = false;
                }
            }
        }

        private void Testa_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void BGColor_Loaded(object sender, RoutedEventArgs e)
        {


        }

        private void BGColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only an enabled picker updates the color. The selected item must expose a Name
                // that ColorConverter understands, such as "Red"; any failure is ignored and the
                // previous color is kept.
                if (BGColor.IsEnabled)
                {
                    var colorName = ((dynamic)BGColor.SelectedItem).Name;
                    var selectedColor = (Color)ColorConverter.ConvertFromString(colorName);
                    MainWindow.BGColorChoosen = selectedColor;
                }
            }
            catch
            {

            }
        }

        private void MainW_DpiChanged(object sender, DpiChangedEventArgs e)
        {

        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Refresh the display values when the display settings change while the app is running
            UpdateDisplayNumbers();
            // When IsChecked is null, neither branch runs and the list is left as it is.
            if (CheckIgnoreScale.IsChecked == true)
            {
                GetImageListItems(true);
            }
            else if(CheckIgnoreScale.IsChecked == false)
            {
                GetImageListItems(false);
            }

        }
        /// <summary>
        /// Repeats the constructor's measurement and overwrites dpiOnBoot, dpiscaleOnBoot, Scale
        /// and both labels with current values.
        /// </summary>
        internal void UpdateDisplayNumbers()
        {

            
            double ScreenW = SystemParameters.PrimaryScreenWidth;
            double ScreenH = SystemParameters.PrimaryScreenHeight;
            System.Drawing.Graphics screenGraphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
            dpiOnBoot = (int)screenGraphics.DpiX;
            dpiscaleOnBoot = screenGraphics.DpiX/96;
            screenGraphics.Dispose();

            // scale


            float scale = DPI.scaling();
            string SScale = ((int)Math.Round(scale * 100)).ToString();
            Scale = (int)Math.Round(scale * 100);

            int intScreenW = (int)Math.Round(ScreenW * scale);
            int intScreenH = (int)Math.Round(ScreenH * scale);

            string AspectRatio = GetAspectRatio(intScreenH, intScreenW);


            ScreenRes_Value.Content = intScreenW + "x" + intScreenH +" ("+ SScale +"%)";

            ScreenAspect_Value.Content = AspectRatio;
        }

        private void BGColor_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the picker is enabled again, its current selection is stored again so
            // BGColorChoosen matches what is shown.
            if (BGColor.IsEnabled && BGColor.SelectedItem != null)
            {
                var colorName = ((dynamic)BGColor.SelectedItem).Name;
                var selectedColor = (Color)ColorConverter.ConvertFromString(colorName);
                MainWindow.BGColorChoosen = selectedColor;
            }
        }
    }
}

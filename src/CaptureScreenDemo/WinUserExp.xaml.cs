/*
 * Shows a movable prompt that lets the user turn a preference on or off. It saves the choice as
 * the UserTiYan value in the main section, mirrors it on the settings window's toggle when that
 * window exists, and closes. Text colors follow the system contrast theme: the constructor applies
 * them once, they are applied again on each UserPreferenceChanged event, and the Closed handler
 * detaches that handler. On load, layout and font sizes are scaled by the screen factor from
 * NoteAPI.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace CaptureScreenDemo
{
    /// <summary>
    /// WinUserExp.xaml 的交互逻辑
    /// </summary>
    public partial class WinUserExp
    {
        public WinUserExp()
        {
            InitializeComponent();
            // SystemEvents is static, so this subscription keeps the window reachable until
            // User_Exp_Closed removes it.
            SystemEvents.UserPreferenceChanged += UserPreferenceChanged;
            ChouseBorW();

        }

        public void UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            ChouseBorW();
        }

        public void ChouseBorW()
        {
            // Only a pure black or pure white desktop color is matched. Any other high-contrast
            // color leaves LangIndex and the text colors as they were.
            if (System.Windows.Forms.SystemInformation.HighContrast)
            {
                Color ee = SystemColors.DesktopColor;
                uint red = ee.R;
                uint green = ee.G;
                uint blue = ee.B;
                if (red == 0 && green == 0 && blue == 0)
                {
                    LangUtils.Instance.LangIndex = 1;
                    changeBlack();
                }
                else if (red == 255 && green == 255 && blue == 255)
                {
                    LangUtils.Instance.LangIndex = 2;
                    changeWhite();
                }
            }
            else
            {
                // Normal theme: index 0 and the default palette.
                LangUtils.Instance.LangIndex = 0;
                changeinit();
            }

        }


        /// <summary>
        /// Chooses value 0 and stores it as the text "0".
        /// </summary>
        private void ImageButton1_OnClick(object sender, RoutedEventArgs e)
        {
            WindowSetting.g_UserMun = 0;
            NoteAPI.API_WritePrivateProfileString("main", "UserTiYan", WindowSetting.g_UserMun.ToString());
            // g_winsett is null when no settings window is referenced, and the toggle is then left
            // alone.
            if (New_page.g_winsett != null)
            {
                New_page.g_winsett.UETurnOn.Visibility = Visibility.Visible;
                New_page.g_winsett.UETurnOff.Visibility = Visibility.Hidden;
            }
            User_Exp.Close();
        }

        /// <summary>
        /// Chooses value 1. NoteAPI.API_initialize runs with an app id, name and version before the
        /// value is stored, and the settings toggle is set the opposite way from ImageButton1's.
        /// </summary>
        private void ImageButton2_OnClick(object sender, RoutedEventArgs e)
        {
            WindowSetting.g_UserMun = 1;
            if (WindowSetting.g_UserMun == 1)
            {
                string appid = "YOUR-APP-ID";
                string appname = "SuperPencil";
                string appver = "1.X";
                NoteAPI.API_initialize(appid, appname, appver);


            }
            NoteAPI.API_WritePrivateProfileString("main", "UserTiYan", WindowSetting.g_UserMun.ToString());
            if (New_page.g_winsett != null)
            {
                New_page.g_winsett.UETurnOn.Visibility = Visibility.Hidden;
                New_page.g_winsett.UETurnOff.Visibility = Visibility.Visible;
            }

            User_Exp.Close();
        }

        private void WinUserExp_OnLoaded(object sender, RoutedEventArgs e)
        {


            // The same factor multiplies the font sizes below, so at 1.25 a size of 16 becomes 20.
            // ImageButton3 and ImageButton31 are positioned but keep their font size.
            double nowFloat = NoteAPI.returnScreenXSN();

            // The second argument is 0 for the canvas and image and 1 for every text block and
            // button.
            NoteAPI.setCanvasNewWay( Canvas1, 0);
            NoteAPI.setCanvasNewWay( Image1, 0);
            NoteAPI.setCanvasNewWay( TextBlock1, 1);
            NoteAPI.setCanvasNewWay( TextBlock2, 1);
            NoteAPI.setCanvasNewWay( TextBlock3, 1);
            NoteAPI.setCanvasNewWay( ImageButton1, 1);
            NoteAPI.setCanvasNewWay( ImageButton2, 1);
            NoteAPI.setCanvasNewWay( ImageButton3, 1);
            NoteAPI.setCanvasNewWay( ImageButton31, 1);

            TextBlock1.FontSize = TextBlock1.FontSize * nowFloat;
            TextBlock2.FontSize = TextBlock2.FontSize * nowFloat;
            TextBlock3.FontSize = TextBlock3.FontSize * nowFloat;
            ImageButton1.FontSize = ImageButton1.FontSize * nowFloat;
            ImageButton2.FontSize = ImageButton2.FontSize * nowFloat;


        }

        private void ImageButton3_OnClick(object sender, RoutedEventArgs e)
        {
            User_Exp.Close();
        }

        private void changeinit()
        {

            // Default palette: black for the first two text blocks, #AEAEAE grey for TextBlock3
            // and RGB 123,123,123 on ImageButton1.
            TextBlock1.Foreground = Brushes.Black;
            TextBlock2.Foreground = Brushes.Black;
            TextBlock3.Foreground = new System.Windows.Media.BrushConverter().ConvertFromString("#AEAEAE") as System.Windows.Media.Brush;

            ImageButton1.Foreground = new SolidColorBrush(Color.FromArgb(255, 123, 123, 123));
            ImageButton2.Foreground = Brushes.White;

        }
        /// <summary>
        /// Palette for a white high-contrast desktop. It and changeBlack swap black and white on
        /// every element they set.
        /// </summary>
        private void changeWhite()
        {
            TextBlock1.Foreground = Brushes.White;
            TextBlock2.Foreground = Brushes.Black;
            TextBlock3.Foreground = Brushes.Black;
            ImageButton1.Foreground = Brushes.Black;
            ImageButton2.Foreground = Brushes.White;
        }
        private void changeBlack()
        {
            TextBlock1.Foreground = Brushes.Black;
            TextBlock2.Foreground = Brushes.White;
            TextBlock3.Foreground = Brushes.White;
            ImageButton1.Foreground = Brushes.White;
            ImageButton2.Foreground = Brushes.Black;
        }

        private void WinUserExp_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not down, for example on a right click. The
            // empty catch ignores that, so the window stays where it is.
            try
            {
                DragMove();
            }
            catch
            {
            }
        }

        private void User_Exp_Closed(object sender, EventArgs e)
        {
            // Pairs with the subscription in the constructor, so later theme changes no longer
            // reach this closed window.
            SystemEvents.UserPreferenceChanged -= UserPreferenceChanged;
        }
    }
}

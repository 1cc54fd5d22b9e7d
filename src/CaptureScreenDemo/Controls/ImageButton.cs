/*
 * Switches one Image inside a template built in code among three pictures according to the pressed
 * and hover state, and shows the button's Content only when no picture applies. The static
 * constructor builds a Grid holding a ContentPresenter and an Image in the same cell. The Image is
 * added last, so when it is visible it draws over the content. A change to any image property, to
 * IsPressed or to mouse enter and leave calls ShowImage, which picks the picture. ShowImage does
 * nothing until OnApplyTemplate has found the template parts, so pictures set earlier appear once
 * the template is applied.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CaptureScreenDemo.Controls
{
    /// <summary>
    /// A button drawn by one of three pictures: NormalImage, HoverImage while the mouse is over it and PushImage
    /// while it is pressed (each falls back to NormalImage when unset). While no picture is set it shows its Content.
    /// </summary>
    public class ImageButton : Button
    {
        /// <summary>
        /// All three image properties share OnImageChanged, so setting any of them from XAML or
        /// code makes the button pick its picture again.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null, OnImageChanged));
        public static readonly DependencyProperty HoverImageProperty = DependencyProperty.Register("HoverImage", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null, OnImageChanged));
        public static readonly DependencyProperty PushImageProperty = DependencyProperty.Register("PushImage", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null, OnImageChanged));

        /// <summary>
        /// Both fields are filled from the template in OnApplyTemplate and stay null before it
        /// runs; ShowImage uses m_image being null to mean that there is no template yet.
        /// </summary>
        private Image m_image;
        private ContentPresenter m_content;

        static ImageButton()
        {
            // 不用按钮的主题样式：模板只有内容和一张图片
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(typeof(ImageButton)));
            // This is the template's root; both children occupy its single cell, so the visible
            // one fills the whole button.
            var grid = new FrameworkElementFactory(typeof(Grid));
            // 背景取按钮的 Background（默认透明，整个按钮都能点）：白字的按钮没有图片时靠它看得见
            BackgroundProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(Brushes.Transparent));
            // The binding to Background means that a Background set on the button paints the grid
            // behind the content and the picture.
            grid.SetValue(Panel.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            // OnApplyTemplate looks up the names PART_Content and PART_Image, so a renamed part
            // here must also be renamed in the GetTemplateChild calls.
            var content = new FrameworkElementFactory(typeof(ContentPresenter), "PART_Content");
            content.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
            content.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            var image = new FrameworkElementFactory(typeof(Image), "PART_Image");
            // Fill stretches the picture to the button's size whatever its aspect ratio.
            image.SetValue(Image.StretchProperty, Stretch.Fill);
            grid.AppendChild(content);
            grid.AppendChild(image);
            // The template is the metadata default, so a Template set on an instance or by a style
            // replaces it; ShowImage then expects that template to have both named parts.
            TemplateProperty.OverrideMetadata(typeof(ImageButton), new FrameworkPropertyMetadata(new ControlTemplate(typeof(ImageButton)) { VisualTree = grid }));
        }

        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        public ImageSource HoverImage
        {
            get { return (ImageSource)GetValue(HoverImageProperty); }
            set { SetValue(HoverImageProperty, value); }
        }

        public ImageSource PushImage
        {
            get { return (ImageSource)GetValue(PushImageProperty); }
            set { SetValue(PushImageProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as-casts give null instead of throwing when a part is missing or has another
            // type.
            m_image = GetTemplateChild("PART_Image") as Image;
            m_content = GetTemplateChild("PART_Content") as ContentPresenter;
            // Shows any picture that was set before the template existed.
            ShowImage();
        }

        /// <summary>
        /// IsPressed changes on both press and release, so the picture switches back when the
        /// button is released.
        /// </summary>
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            ShowImage();
        }

        /// <summary>
        /// Entering and leaving change IsMouseOver, which decides between the hover and normal
        /// pictures.
        /// </summary>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            ShowImage();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            ShowImage();
        }

        /// <summary>
        /// The properties are registered for ImageButton, so d is always an ImageButton.
        /// </summary>
        private static void OnImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ImageButton)d).ShowImage();
        }

        private void ShowImage()
        {
            if (m_image == null)
            {
                return;
            }
            ImageSource src = NormalImage;
            // Pressed wins over hover, but only when PushImage is set; for example, if the button
            // is pressed, PushImage is null and HoverImage is set, the else branch runs and the
            // hover picture stays while the mouse is over the button.
            if (IsPressed && PushImage != null)
            {
                src = PushImage;
            }
            else if (IsMouseOver && HoverImage != null)
            {
                src = HoverImage;
            }
            m_image.Source = src;
            // When all three pictures are null, src is null: the image collapses and the content
            // is shown instead.
            m_image.Visibility = src == null ? Visibility.Collapsed : Visibility.Visible;
            m_content.Visibility = src == null ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}

namespace Ixdalin.CertMakerComponent.CustomControl
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// This custom control applies its default style.
    /// </summary>
    public class CustomControl1 : Control
    {
        /// <summary>
        /// Points the default style key at this type so WPF looks up its theme style.
        /// </summary>
        static CustomControl1()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomControl1), new FrameworkPropertyMetadata(typeof(CustomControl1)));
        }
    }
}

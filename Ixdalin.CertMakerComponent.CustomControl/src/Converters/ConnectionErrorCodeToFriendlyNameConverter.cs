/*
 * Turns a list of ErrorCodes into a list of display strings for WPF binding, looking up each
 * code's name through an IResourceManager taken from the IoC container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixdalin.CertMakerComponent.Api.Enumerations;
using Ixdalin.CertMakerComponent.CustomControl.Views;
using GalaSoft.MvvmLight.Ioc;

namespace Ixdalin.CertMakerComponent.CustomControl.Converters
{
    public class ConnectionErrorCodeToFriendlyNameConverter : System.Windows.Data.IValueConverter
    {
        public IResourceManager ResourceManager
        {
            // This is resolved on every access, so an IResourceManager must be registered in
            // SimpleIoc.Default before the first conversion.
            get { return SimpleIoc.Default.GetInstance<IResourceManager>(); }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each enum member's name is the lookup key, and list order is kept; value must be a
            // List<ErrorCodes>.
            return (value as List<ErrorCodes>).Select(error => ResourceManager.GetString(error.ToString())).ToList();
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

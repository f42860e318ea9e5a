/*
 * Lists the products the driver supports and checks whether a username and password validate as a
 * cert maker.
 */
using System.Collections.Generic;
using CalveDor.DriverInterfaces.Model;

namespace CalveDor.DriverInterfaces.Interfaces
{
    public interface IDriverInfo
    {
        List<Product> GetSupportedProducts();
        bool ValidateAsCertMaker(string username, string password);
    }
}

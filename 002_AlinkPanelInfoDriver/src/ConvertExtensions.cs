using System.Linq.Expressions;
using CalveDor.DriverInterfaces.Model;
using ServiceStack;
using Ixdalin.Core.Enumerations;
using AlinkPanelInfoDriver.ALinkModel;

namespace AlinkPanelInfoDriver
{
    public static class ConvertExtensions
    {
        public static PanelSummary ToDto(this ALinkPanelSummary from)
        {
            var to = from.ConvertTo<PanelSummary>();
            to.ProductId = (ProductIds) from.ProductId;
            return to;
        }
    }
}

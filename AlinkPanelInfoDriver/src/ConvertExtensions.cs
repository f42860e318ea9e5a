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
            // The mapper gives an object-typed Id a new plain object, so the panel id is copied by hand.
            to.Id = from.Id;
            return to;
        }
    }
}

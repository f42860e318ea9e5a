/*
 * Reads and saves the single DealerData record, with no key.
 */
namespace CalveDor.DriverInterfaces.Interfaces
{
    public interface IDealerRepository
    {
        DealerData GetDealerInfo();
        void SaveDealerInfo(DealerData dealer);
    }
}

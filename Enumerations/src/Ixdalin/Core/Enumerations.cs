namespace Ixdalin.Core.Enumerations
{
    /// <summary>
    /// The panel user a remote connection logs in as.
    /// </summary>
    public enum Mode2ConnectionUsers
    {
        FullControl,
        Viewonly,
        Custom
    }

    /// <summary>
    /// Panel products. The later names of a product share the value of its earlier name; the two
    /// AMAX E ids are those the A-Link panel summaries hand out.
    /// </summary>
    public enum ProductIds
    {
        Gv4Step3_7212 = 1,
        Gv4Step3_7412 = 2,
        Gv4Step3_9412 = 3,
        Gv4Step4_7412 = 4,
        Gv4Step4_9412 = 5,
        B3512 = 6,
        B4512 = 7,
        B5512 = 8,
        B6512 = 9,
        B8512 = 10,
        B9512 = 11,
        B426 = 12,
        Solution2000 = 13,
        Solution3000 = 14,
        Amax3000 = 15,
        Amax4000 = 16,
        Control4104 = 17,
        DemoPanel = 18,
        AmaxE16 = 32,
        AMaxE32 = 33,
        B8512G = B8512,
        B9512G = B9512,
        D9412GV4 = Gv4Step4_9412,
        D7412GV4 = Gv4Step4_7412
    }
}

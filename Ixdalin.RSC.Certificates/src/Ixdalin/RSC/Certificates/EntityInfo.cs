namespace Ixdalin.RSC.Certificates
{
    /// <summary>
    /// A numbered panel area and its text.
    /// </summary>
    public class AreaInfo
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// A numbered panel door and its text.
    /// </summary>
    public class DoorInfo
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// A numbered panel output and its text.
    /// </summary>
    public class OutputInfo
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }
}
